/*
 * Pushes of game data (1009 is the relogin's "sync data success").
 */
public static class PushMsg
{
    /// <summary>
    /// { arr: [ {rKey, rInfo[, rC]} ... ] }, each passed to PlayerData.Refresh
    /// </summary>
    public const int RefreshPlayer = 1010;
    public const int ExtraPush = 1011;
    public const int MsgRefreshDaily = 1012;
}
