/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 课程配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    /// <summary>
    /// One course row held as plain settable properties with no logic; lower/upper pairs such as
    /// stage_lower/stage_upper and age_appear/age_disappear are only stored here, and any range
    /// check on them happens wherever the row is read.
    /// </summary>
    public class CourseInfo
    {
        public CourseInfo()
        {
        }

        /// <summary>
        /// ID（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 课程名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 组编号
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 参数
        /// </summary>
        public int para
        {
            get;
            set;
        }

        /// <summary>
        /// 需求品阶
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 课程种类
        /// </summary>
        public int category
        {
            get;
            set;
        }

        /// <summary>
        /// 消耗的疲劳值
        /// </summary>
        public int add_fatigue
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励解锁组id
        /// </summary>
        public int reward
        {
            get;
            set;
        }

        /// <summary>
        /// 消耗类型
        /// </summary>
        public int cost_type
        {
            get;
            set;
        }

        /// <summary>
        /// 消耗值
        /// </summary>
        public int cost_value
        {
            get;
            set;
        }

        /// <summary>
        /// 生命阶段下限
        /// </summary>
        public int stage_lower
        {
            get;
            set;
        }

        /// <summary>
        /// 生命阶段上限
        /// </summary>
        public int stage_upper
        {
            get;
            set;
        }

        /// <summary>
        /// 年龄起始
        /// </summary>
        public int age_appear
        {
            get;
            set;
        }

        /// <summary>
        /// 年龄终止
        /// </summary>
        public int age_disappear
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁条件
        /// </summary>
        public int condition
        {
            get;
            set;
        }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int sort
        {
            get;
            set;
        }

        /// <summary>
        /// 根节点（共享上限计算）
        /// </summary>
        public int root
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 课程显示类型
    /// </summary>
    public static class CourseCataDefine
    {
        /// <summary>
        /// Category values run contiguously from 0 to 7, and GetName maps each of them to one
        /// display label.
        /// </summary>
        public const int Normal = 0;
        public const int QiXue = 1;
        public const int GongJi = 2;
        public const int FangYu = 3;
        public const int BingQi = 4;
        public const int WaiGong = 5;
        public const int NeiGong = 6;
        /// <summary>
        /// Skill is the highest value; a new category constant needs its own case in GetName, or it
        /// will display as an empty string.
        /// </summary>
        public const int Skill = 7;

        /// <summary>
        /// 获取显示名字
        /// </summary>
        /// <param name="cata">类型</param>
        /// <returns>名字</returns>
        public static string GetName(int cata)
        {
            // Each case returns LanguageMgr text for a fixed key, passing a Chinese default string
            // as the second argument.
            switch (cata)
            {
                case Normal:
                    // Normal (0) uses the generic label, while 1 to 6 use labels for specific
                    // attribute kinds.
                    return LanguageMgr.Instance.GetText("COURSEINFO_71", "资质");
                case QiXue:
                    return LanguageMgr.Instance.GetText("COURSEINFO_73", "气血资质");
                case GongJi:
                    return LanguageMgr.Instance.GetText("COURSEINFO_75", "攻击资质");
                case FangYu:
                    return LanguageMgr.Instance.GetText("COURSEINFO_77", "防御资质");
                case BingQi:
                    return LanguageMgr.Instance.GetText("COURSEINFO_79", "兵器资质");
                case WaiGong:
                    return LanguageMgr.Instance.GetText("COURSEINFO_81", "外功资质");
                case NeiGong:
                    return LanguageMgr.Instance.GetText("COURSEINFO_83", "内功资质");
                case Skill:
                    // Skill (7) is the only category whose label does not share the attribute
                    // wording of the others.
                    return LanguageMgr.Instance.GetText("COURSEINFO_85", "武功");
            }
            // Any value outside 0 to 7, for example 8 or -1, falls through here, so callers get an
            // empty string rather than an exception.
            return string.Empty;
        }
    }

    /// <summary>
    /// 课程状态定义
    /// </summary>
    public class CourseStateDefine
    {
        /// <summary> 未激活 </summary>
        public const int NO = 0;
        /// <summary> 激活 </summary>
        public const int YES = 1;
    }


    /// <summary>
    /// 课程消耗种类
    /// </summary>
    public class CourseCostTypeDefine
    {
        /// <summary> 金钱 </summary>
        public const int Gem = 1;
        /// <summary> 银两 </summary>
        public const int Silver = 3;
    }

}
