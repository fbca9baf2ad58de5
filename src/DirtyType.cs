/// <summary>
/// IDirtyObject 同步通道号
/// </summary>
public static class DirtyType
{
    public const int PlayerData = 0;
}
