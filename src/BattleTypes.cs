/*
 * Source and kind codes that skill and buff scripts pass to IBattle as the report's src, dmgtype
 * and auto values.
 */

/// <summary>
/// 治疗来源（HealSrcTypeDefine）
/// </summary>
public static class BATTLE_HEAL_TYPE
{
    public const int SELF_RECOVERY = 2;     //技能自疗
}

/// <summary>
/// 内元变化方式，即战报的 auto：默认值 0 为招式引起，战报会写出
/// </summary>
public enum BATTLE_ENERGY_TYPE
{
}

/// <summary>
/// 伤害类别
/// </summary>
public enum BATTLE_HURT_TYPE
{
    BHT_PHY = 1,        //物理
}

/// <summary>
/// 被动（Buff）引起的伤害与治疗
/// </summary>
public enum BattleHit
{
    DAMAGE_PASSIVE = 3,
}

/// <summary>
/// 被动（Buff）引起的内元变化，auto 非 0 时战报不写出
/// </summary>
public enum BattleEnergy
{
    BEM_PASSIVE = 2,
}
