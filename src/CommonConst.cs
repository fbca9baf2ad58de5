/// <summary>
/// Hero reset cost and two material codes, each with a value.
/// </summary>
public class CommonConst {

    public const int HeroResetCost = 20;

    public const int NormalMat = 7;
    public const int EliteMat = 8;
    public const int NormalMatVal = 10;
    public const int EliteMatVal = 1000;
}
