/// <summary>
/// Three distinct integer codes, 1 to 3, naming lottery cost kinds.
/// </summary>
public class LotteryCostType
{
    public const int Gem = 1;
    public const int NormTicket = 2;
    public const int CampTicket = 3;
}
