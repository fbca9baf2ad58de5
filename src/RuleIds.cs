/// <summary>
/// 规则说明页的 id（RuleDlg.SetData，页号见 RuleType）
/// </summary>
public static class EmRule
{
    /// <summary>
    /// T_ADVANCE and the enum members below all take their numbers from RuleType, so changing
    /// RuleType renumbers them.
    /// </summary>
    public const int T_ADVANCE = RuleType.Skilltree;
}

namespace ProjectS.Game
{
    public enum ERuleType
    {
        Gongfa = RuleType.Gongfa,
    }
}

namespace Swift.Server.Client
{
    public enum InfoType
    {
        Info_12 = RuleType.Trial,
    }
}
