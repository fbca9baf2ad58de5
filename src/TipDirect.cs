/// <summary>
/// Int constants for four tip directions, 1 through 4.
/// </summary>
public class TipDirect
{
    public const int Up = 1;
    public const int Down = 2;
    public const int Left = 3;
    public const int Right = 4;
}
