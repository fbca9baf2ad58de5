/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 品阶表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/ 


namespace Game.Config
{
    public class RankInfo
    {
        public RankInfo()
        {
        }

        /// <summary>
        /// 品阶编号
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 颜色名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 文字颜色
        /// </summary>
        public string color
        {
            get;
            set;
        }

        /// <summary>
        /// 标志底图
        /// </summary>
        public int sign_bg
        {
            get;
            set;
        }

        /// <summary>
        /// 标志图像
        /// </summary>
        public int sign_icon
        {
            get;
            set;
        }

        /// <summary>
        /// 适用等级
        /// </summary>
        public int grade_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 一般掉落
        /// </summary>
        public string ordinary_required
        {
            get;
            set;
        }

        /// <summary>
        /// 特殊来源
        /// </summary>
        public string special_required
        {
            get;
            set;
        }

        /// <summary>
        /// 武学等级上限
        /// </summary>
        public int skill_grade
        {
            get;
            set;
        }

        /// <summary>
        /// 内力道具冷却（单位：s） 
        /// </summary>
        public int loot_cd
        {
            get;
            set;
        }

        /// <summary>
        /// 武将技能等级上限
        /// </summary>
        public int skill_level_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 等级系数
        /// </summary>
        public float star_value
        {
            get;
            set;
        }


    }



}
