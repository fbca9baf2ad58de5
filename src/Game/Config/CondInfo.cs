/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 判定条件配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class CondInfo
    {
        public CondInfo()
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
        /// 分组
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 条件类型
        /// </summary>
        public int condition_type
        {
            get;
            set;
        }

        /// <summary>
        /// 条件值
        /// </summary>
        public string condition_value
        {
            get;
            set;
        }

        /// <summary>
        /// 目标描述（玩家看）
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 条件描述
        /// </summary>
        public string tip
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 条件状态定义
    /// </summary>
    public class CondStateDefine
    {
        /// <summary> 未激活 </summary>
        public const int NO = 0;
        /// <summary> 激活 </summary>
        public const int YES = 1;
    }

}
