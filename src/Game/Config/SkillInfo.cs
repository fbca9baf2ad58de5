/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 武功配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class SkillInfo
    {
        public SkillInfo()
        {
        }

        /// <summary>
        /// 武功ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 组
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 名字
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 武功分类
        /// </summary>
        public int category
        {
            get;
            set;
        }

        /// <summary>
        /// 武功伤害加成类型(A,物理，魔法)
        /// </summary>
        public int damage_type
        {
            get;
            set;
        }

        /// <summary>
        /// 作用于阶级
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 作用于等级
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 所需道具
        /// </summary>
        public int need_item
        {
            get;
            set;
        }

        /// <summary>
        /// 消费色子点
        /// </summary>
        public int vitality
        {
            get;
            set;
        }

        /// <summary>
        /// 武学理解
        /// </summary>
        public int understand
        {
            get;
            set;
        }

        /// <summary>
        /// 特殊效果
        /// </summary>
        public int effect_type
        {
            get;
            set;
        }

        /// <summary>
        /// 招式攻击力倍率
        /// </summary>
        public int attack_ratio
        {
            get;
            set;
        }

        /// <summary>
        /// 关联悟性倍率
        /// </summary>
        public int agi_ratio
        {
            get;
            set;
        }

        /// <summary>
        /// 关联悟性特殊指向
        /// </summary>
        public int agi_ratio_type
        {
            get;
            set;
        }

        /// <summary>
        /// 关联膂力
        /// </summary>
        public int str_ratio
        {
            get;
            set;
        }

        /// <summary>
        /// 关联膂力特殊指向
        /// </summary>
        public int str_ratio_type
        {
            get;
            set;
        }

        /// <summary>
        /// 关联根骨
        /// </summary>
        public int magi_ratio
        {
            get;
            set;
        }

        /// <summary>
        /// 关联根骨特殊指向
        /// </summary>
        public int magi_ratio_type
        {
            get;
            set;
        }

        /// <summary>
        /// 追加伤害
        /// </summary>
        public int add_damage
        {
            get;
            set;
        }

        /// <summary>
        /// 附加状态（施法者）
        /// </summary>
        public string self_buff
        {
            get;
            set;
        }

        /// <summary>
        /// 附加状态（敌人）
        /// </summary>
        public string enemy_buff
        {
            get;
            set;
        }

        /// <summary>
        /// 剧本
        /// </summary>
        public int script
        {
            get;
            set;
        }

        /// <summary>
        /// 改变连击类型
        /// </summary>
        public int combo_update_type
        {
            get;
            set;
        }

        /// <summary>
        /// 改变连击数值
        /// </summary>
        public int combo_update_effect
        {
            get;
            set;
        }

        /// <summary>
        /// 无视防御
        /// </summary>
        public int ignore_defense
        {
            get;
            set;
        }

        /// <summary>
        /// 无视闪避
        /// </summary>
        public int ignore_dodge
        {
            get;
            set;
        }

        /// <summary>
        /// 效果描述
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 武功背景
        /// </summary>
        public string guide
        {
            get;
            set;
        }

        /// <summary>
        /// 武功标签
        /// </summary>
        public string label
        {
            get;
            set;
        }

        /// <summary>
        /// 图标资源
        /// </summary>
        public int icon
        {
            get;
            set;
        }

        /// <summary>
        /// 基础熟练度
        /// </summary>
        public int exp
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组ID
        /// </summary>
        public int reward_id
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组效果描述
        /// </summary>
        public string reward_desc
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 武功类型定义
    /// </summary>
    public static class SkillCategoryDefine
    {
        /// <summary> 无类型 </summary>
        public const int None = 0;
        /// <summary> 外功 </summary>
        public const int Surgery = 1;
        /// <summary> 兵器 </summary>
        public const int Weapon = 2;
        /// <summary> 内功 </summary>
        public const int Magic = 3;


        public static string GetName(int dt)
        {
            switch (dt)
            {
                case None:
                    return LanguageMgr.Instance.GetText("SKILLINFO_130", "奇术");
                case Surgery:
                    return LanguageMgr.Instance.GetText("SKILLINFO_132", "外功");
                case Weapon:
                    return LanguageMgr.Instance.GetText("SKILLINFO_134", "兵器");
                case Magic:
                    return LanguageMgr.Instance.GetText("SKILLINFO_136", "内功");
            }
            return string.Empty;
        }
    }
}
