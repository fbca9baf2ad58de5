/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 战斗属性配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class FightInfo
    {
        public FightInfo()
        {
        }

        /// <summary>
        /// ID（需要和NPC的ID一致）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 生命值
        /// </summary>
        public int hp
        {
            get;
            set;
        }

        /// <summary>
        /// 攻击
        /// </summary>
        public int attack
        {
            get;
            set;
        }

        /// <summary>
        /// 防御
        /// </summary>
        public int defend
        {
            get;
            set;
        }

        /// <summary>
        /// 悟性
        /// </summary>
        public int agi
        {
            get;
            set;
        }

        /// <summary>
        /// 膂力
        /// </summary>
        public int str
        {
            get;
            set;
        }

        /// <summary>
        /// 根骨
        /// </summary>
        public int mag
        {
            get;
            set;
        }

        /// <summary>
        /// 兵器抗性
        /// </summary>
        public int weapon_resistance
        {
            get;
            set;
        }

        /// <summary>
        /// 外功抗性
        /// </summary>
        public int surgery_resistance
        {
            get;
            set;
        }

        /// <summary>
        /// 内功抗性
        /// </summary>
        public int magic_resistance
        {
            get;
            set;
        }

        /// <summary>
        /// 技能1
        /// </summary>
        public int skill_1
        {
            get;
            set;
        }

        /// <summary>
        /// 技能2连击
        /// </summary>
        public int skill_2_combo
        {
            get;
            set;
        }

        /// <summary>
        /// 技能2
        /// </summary>
        public int skill_2
        {
            get;
            set;
        }

        /// <summary>
        /// 技能3连击
        /// </summary>
        public int skill_3_combo
        {
            get;
            set;
        }

        /// <summary>
        /// 技能3
        /// </summary>
        public int skill_3
        {
            get;
            set;
        }

        /// <summary>
        /// 内力
        /// </summary>
        public int neili
        {
            get;
            set;
        }

        /// <summary>
        /// 先机
        /// </summary>
        public int quick
        {
            get;
            set;
        }

        /// <summary>
        /// 命中
        /// </summary>
        public int hit
        {
            get;
            set;
        }

        /// <summary>
        /// 闪避
        /// </summary>
        public int dodge
        {
            get;
            set;
        }

        /// <summary>
        /// 格挡
        /// </summary>
        public int block
        {
            get;
            set;
        }

        /// <summary>
        /// 暴击
        /// </summary>
        public int ctc
        {
            get;
            set;
        }

        /// <summary>
        /// 暴击伤害（万分比）
        /// </summary>
        public int ctcp
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 伤害类型定义
    /// </summary>
    public static class DamageTypeDefine
    {
        /// <summary> A系 </summary>
        public const int A = 0;
        /// <summary> 兵器 </summary>
        public const int Weapon = 2;
        /// <summary> 外功 </summary>
        public const int Surgery = 1;
        /// <summary> 内功 </summary>
        public const int Magic = 3;


        /// <summary>
        /// 获取显示名字
        /// </summary>
        /// <param name="dt">伤害类型</param>
        /// <returns>名字</returns>
        public static string GetName(int dt)
        {
            switch (dt)
            {
                case Weapon:
                    return LanguageMgr.Instance.GetText("FIGHTINFO_73", "兵器");
                case Surgery:
                    return LanguageMgr.Instance.GetText("FIGHTINFO_75", "外功");
                case Magic:
                    return LanguageMgr.Instance.GetText("FIGHTINFO_77", "内功");
            }
            return string.Empty;
        }

    }
}
