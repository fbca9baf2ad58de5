/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 扭蛋机奖励阶梯配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class LotteryRewardsInfo
    {
        public LotteryRewardsInfo()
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
        /// 下一次点数提升
        /// </summary>
        public int next_id
        {
            get;
            set;
        }

        /// <summary>
        /// 扭蛋次数
        /// </summary>
        public int times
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
