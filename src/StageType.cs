/// <summary>
/// Two integer stage codes: Main is 1 and Tower is 2.
/// </summary>
public class StageType
{
    public const int Main = 1;
    public const int Tower = 2;
}
