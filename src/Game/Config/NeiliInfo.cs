/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 内力等级配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class NeiliInfo
    {
        public NeiliInfo()
        {
        }

        /// <summary>
        /// 内力等级
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 内力等级
        /// </summary>
        public int level_id
        {
            get;
            set;
        }

        /// <summary>
        /// 内力等级名称
        /// </summary>
        public string level_name
        {
            get;
            set;
        }

        /// <summary>
        /// 内力等级细分名称
        /// </summary>
        public string sub_level_name
        {
            get;
            set;
        }

        /// <summary>
        /// 细分进度
        /// </summary>
        public string sub_level_progress_name
        {
            get;
            set;
        }

        /// <summary>
        /// 内力值
        /// </summary>
        public int exp
        {
            get;
            set;
        }

        /// <summary>
        /// 单次内力积累上限
        /// </summary>
        public int exp_cycle
        {
            get;
            set;
        }

        /// <summary>
        /// 道具ID
        /// </summary>
        public int item_id
        {
            get;
            set;
        }

        /// <summary>
        /// 冲击道具数
        /// </summary>
        public int item_num
        {
            get;
            set;
        }

        /// <summary>
        /// 附加属性
        /// </summary>
        public int add_prop
        {
            get;
            set;
        }

        /// <summary>
        /// 附加属性描述
        /// </summary>
        public string add_prop_desc
        {
            get;
            set;
        }

        /// <summary>
        /// 每周使用丹药上限
        /// </summary>
        public int drug_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 每日刷新道具使用上限
        /// </summary>
        public int breath_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 突破类型
        /// </summary>
        public int break_type
        {
            get;
            set;
        }

        /// <summary>
        /// 掉落组
        /// </summary>
        public int loot_id
        {
            get;
            set;
        }

        /// <summary>
        /// 宝箱库
        /// </summary>
        public int equip_box
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 突破类型定义
    /// </summary>
    public class NeiliBreakType
    {
        /// <summary> 不可突破 </summary>
        public const int nobreak = 0;
        /// <summary> 小突破 </summary>
        public const int small = 1;
        /// <summary> 大突破 </summary>
        public const int big = 2;
    }

}
