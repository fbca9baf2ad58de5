/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 奖励配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class RewardInfo
    {
        public RewardInfo()
        {
        }

        /// <summary>
        /// index（主键）
        /// </summary>
        public int index
        {
            get;
            set;
        }

        /// <summary>
        /// reward_id
        /// </summary>
        public int reward_id
        {
            get;
            set;
        }

        /// <summary>
        /// reward_type
        /// </summary>
        public int reward_type
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励类型对应配置的id
        /// </summary>
        public int reward_result_id
        {
            get;
            set;
        }

        /// <summary>
        /// 数值
        /// </summary>
        public int reward_count
        {
            get;
            set;
        }


    }



}
