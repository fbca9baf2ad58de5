using System.Collections.Generic;


namespace Game.Config
{
    public class TrialInfo
    {

        public int id { get; set; }

        /// <summary>
        /// 鉴定师等级要求
        /// </summary>
        public int require_rank { get; set; }
        /// <summary>
        /// 鉴定师等级数要求
        /// </summary>
        public int require_rank_num { get; set; }
        /// <summary>
        /// 分类要求
        /// </summary>
        public string require_category { get; set; }
        /// <summary>
        /// 分类数量要求
        /// </summary>
        public string require_category_num { get; set; }

        /// <summary>
        /// 稀有度2概率
        /// </summary>
        public int require_probability_2 { get; set; }

        /// <summary>
        /// 稀有度3概率
        /// </summary>
        public int require_probability_3 { get; set; }

        /// <summary>
        /// 试炼场名字
        /// </summary>
        public string name { get; set; }


        /// <summary>
        /// 奖励编号
        /// </summary>
        public int reward_id { get; set; }


        /// <summary>
        /// 优先库存分类
        /// </summary>
        public int prior_category { get; set; }

        public List<int> Categories;

        public Dictionary<int, float> ProductDic = new Dictionary<int, float>();
        public bool Init()
        {
            Categories = ConfigHelper.SplitToIntList(require_category, '#');
            return true;
        }
    }
}
