/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 扭蛋机配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class LotteryInfo
    {
        public LotteryInfo()
        {
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// 品阶
        /// </summary>
        public int quality
        {
            get;
            set;
        }

        /// <summary>
        /// 起始点数
        /// </summary>
        public int lower_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 终止点数
        /// </summary>
        public int upper_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 对应掉落组
        /// </summary>
        public int loot_id
        {
            get;
            set;
        }


    }



}
