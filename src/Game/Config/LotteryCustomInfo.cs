/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 奖励组配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class LotteryCustomInfo
    {
        public LotteryCustomInfo()
        {
        }

        /// <summary>
        /// id（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 自定义掉落组id
        /// </summary>
        public int num
        {
            get;
            set;
        }

        /// <summary>
        /// 掉落组
        /// </summary>
        public int lootid
        {
            get;
            set;
        }

        /// <summary>
        /// 是否激活
        /// </summary>
        public int active
        {
            get;
            set;
        }

        /// <summary>
        /// 抽奖类型
        /// </summary>
        public int lotterytype
        {
            get;
            set;
        }


    }



}
