/// <summary>
/// IDirtyObject 同步通道号（RegisterSyncRoutine 的 syncIndex）
/// </summary>
public static class EmDBSyncType
{
    public const int T_PLAYER_DATA = 0;     // 玩家投递数据
}
