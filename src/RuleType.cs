/// <summary>
/// Sixteen integer codes, numbered consecutively from 1 to 16, each naming a rule kind.
/// </summary>
public class RuleType
{
    /// <summary>
    /// Tower is 1 here but StageType.Tower is 2, so these codes are not interchangeable.
    /// </summary>
    public const int Tower = 1;
    public const int Bonus = 2;
    public const int Arena = 3;
    public const int Reset = 4;
    public const int LotteryNorm = 5;
    public const int LotteryCamp = 6;
    public const int Skill = 7;
    public const int RankUp = 8;
    public const int TestDesc = 9;
    public const int Course = 10;
    public const int Challenge = 11;
    public const int Trial = 12;
    public const int Neili = 13;
    public const int Gongfa = 14;
    public const int Skilltree = 15;
    public const int AgeTip = 16;
}
