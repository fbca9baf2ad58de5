/// <summary>
/// 红点 id（redpoint 表）
/// </summary>
public static class RedPointType
{
    public const int Stuff = 5;         // 背包页签
    public const int Stuff_New = 501;   // 背包里的单个物品
    public const int ExpectRew = 306;   // 期望奖励
    public const int VipBonus = 7;      // 表中无此行，检查为 false
}

namespace ProjectS.Game
{
    /// <summary>
    /// 红点 id（redpoint 表）
    /// </summary>
    public enum ERedPointType
    {
        Gongfa = 3031,  // 单个武功可升级，参数 gfid
    }
}
