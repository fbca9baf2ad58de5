/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 功法效果配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class GongfaEffectInfo
    {
        public GongfaEffectInfo()
        {
        }

        /// <summary>
        /// 效果编号
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 色子点数量
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 效果解锁楼层
        /// </summary>
        public int floor
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组ID
        /// </summary>
        public int reward
        {
            get;
            set;
        }

        /// <summary>
        /// 效果描述
        /// </summary>
        public string effect_desc
        {
            get;
            set;
        }

        /// <summary>
        /// 习得功法要点
        /// </summary>
        public int gongfa_point
        {
            get;
            set;
        }

        /// <summary>
        /// 消耗关键要点数
        /// </summary>
        public int key_point
        {
            get;
            set;
        }

        /// <summary>
        /// 消耗道具数
        /// </summary>
        public int item_num
        {
            get;
            set;
        }

        /// <summary>
        /// 装备评分
        /// </summary>
        public int score
        {
            get;
            set;
        }


    }



}
