/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 日常活动配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/ 

namespace Game.Config
{
    public class TaskActivityInfo
    {
        public TaskActivityInfo()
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
        /// 活动类型
        /// </summary>
        public int activity_type
        {
            get;
            set;
        }

        /// <summary>
        /// 所需活动度
        /// </summary>
        public int activity_need
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组
        /// </summary>
        public int loot_id
        {
            get;
            set;
        }


    }



}
