/// <summary>
/// Integer codes name when an effect fires and how a new effect combines with an existing one;
/// BuffEffect fixes settings plus one integer value.
/// </summary>
public class BuffTrigger
{
    public const int Init = 1;
    public const int Update = 2;
    public const int Die = 3;
    public const int DoDmg = 4;
    public const int SkillAttack = 5;
}
public class BuffRelation
{
    public const int None = 0;
    public const int Replace = 1;
    public const int Multiple = 2;
    public const int Repeat = 3;
}
public class BuffEffect
{
    public readonly BuffEffectInfo info;
    public readonly int paras;
    /// <summary>
    /// Both fields are readonly, so they are set only here.
    /// </summary>
    public BuffEffect(BuffEffectInfo info, int paras)
    {
        this.info = info;
        this.paras = paras;
    }
}
