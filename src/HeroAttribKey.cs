/// <summary>
/// Lowercase string keys naming hero attributes; each value is its constant's name in lower case,
/// e.g. Defence is "defence".
/// </summary>
public class HeroAttribKey {
    public const string HP = "hp";
    public const string Str = "str";
    public const string Agi = "agi";
    public const string Mag = "mag";
    public const string Neili = "neili";
    public const string Quick = "quick";
    public const string Hit = "hit";
    public const string Block = "block";
    public const string Ctc = "ctc";
    public const string Ctcp = "ctcp";
    public const string Attack = "attack";
    public const string Defence = "defence";
    public const string Parry = "parry";
    public const string Dodge = "dodge";

    /// <summary>
    /// The two skill keys differ only by the "add" suffix.
    /// </summary>
    public const string Skill = "skill";
    public const string SkillAdd = "skilladd";
}
