/// <summary>
/// Groups nine public string constants, each holding Chinese text; as consts, their values are
/// copied into every calling assembly at compile time.
/// </summary>
public class HeroPropType
{
    public const string Power = "战力";
    public const string LvMax = "上限";
    public const string GasSea = "气海";
    public const string HP = "气血";
    public const string Attack = "攻击";
    public const string Defence = "防御";
    public const string Agi = "兵器";
    public const string Str = "外功";
    public const string Mag = "内功";
}
