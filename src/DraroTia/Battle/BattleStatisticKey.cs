/*
 * Constant string keys under which battle statistics are stored for the main lineup: per-skill
 * damage and healing, basic attack totals and buff contributions.
 */
using UnityEngine;

namespace DraroTia.Battle
{
    public static class BattleStatisticKey
    {
        // 主阵容技能攻击量
        public const string L_S1_Dmg = "L_S1_D";
        /// <summary>
        /// Values shorten the constant names, Dmg to D and Heal to H, and each key must stay
        /// distinct from the others.
        /// </summary>
        public const string L_S2_Dmg = "L_S2_D";
        public const string L_S3_Dmg = "L_S3_D";
    
        // 主阵容技能治疗量
        public const string L_S1_Heal = "L_S1_H";
        public const string L_S2_Heal = "L_S2_H";
        public const string L_S3_Heal = "L_S3_H";
    
        // 主阵容攻击量
        public const string L_A_Dmg = "L_A_D";
    
        // 主阵容治疗量
        public const string L_A_Heal = "L_A_H";
    
        // 主阵容附加buff的攻击量
        public const string L_Buff_Dmg = "L_B_D";

        // 主阵容附加buff的治疗量
        public const string L_Buff_Heal = "L_B_H";
    }
}
