
/// <summary>
/// Connects server push messages to client state through MessageDispatcher. The four disconnect
/// statuses show a message with the status id, player refresh and extra pushes update the player
/// and flush it, and the daily refresh goes to DailyRefreshMgr. GameSession registers all handlers
/// when it is created and removes them in Dispose.
/// </summary>
public class GameSessionListener
{
    /// <summary>
    /// Four separate delegates wrap the same OnPlayerLogout so that each status id has its own
    /// registration.
    /// </summary>
    static private MessageDispatcher.MessageExecutor OnNetStatus_AccountOwnerReconnect = new MessageDispatcher.MessageExecutor(OnPlayerLogout);
    static private MessageDispatcher.MessageExecutor OnNetStatus_SessionTimeout = new MessageDispatcher.MessageExecutor(OnPlayerLogout);
    static private MessageDispatcher.MessageExecutor OnNetStatus_ServerShutdown = new MessageDispatcher.MessageExecutor(OnPlayerLogout);
    static private MessageDispatcher.MessageExecutor OnNetStatus_ServerFullLogin = new MessageDispatcher.MessageExecutor(OnPlayerLogout);
    static private MessageDispatcher.MessageExecutor OnRefreshPlayerHandler = new MessageDispatcher.MessageExecutor(OnRefreshPlayer);
    static private MessageDispatcher.MessageExecutor OnExtraPushHandler = new MessageDispatcher.MessageExecutor(OnExtraPush);
    static private MessageDispatcher.MessageExecutor OnMsgRefreshDailyHandler = new MessageDispatcher.MessageExecutor(OnMsgRefreshDaily);

    /// <summary>
    /// Each registration replaces any executor already stored for that id, since the dispatcher
    /// keeps one per id.
    /// </summary>
    public static void RegisterAllCallback()
    {
        MessageDispatcher.RegisterCallback((ushort)NetStatus.AccountOwnerReconnect, OnNetStatus_AccountOwnerReconnect);
        MessageDispatcher.RegisterCallback((ushort)NetStatus.SessionTimeout, OnNetStatus_SessionTimeout);
        MessageDispatcher.RegisterCallback((ushort)NetStatus.ServerShutdown, OnNetStatus_ServerShutdown);
        MessageDispatcher.RegisterCallback((ushort)NetStatus.ServerFullLogin, OnNetStatus_ServerFullLogin);
        MessageDispatcher.RegisterCallback((ushort)PushMsg.RefreshPlayer, OnRefreshPlayerHandler);
        MessageDispatcher.RegisterCallback((ushort)PushMsg.ExtraPush, OnExtraPushHandler);
        MessageDispatcher.RegisterCallback((ushort)PushMsg.MsgRefreshDaily, OnMsgRefreshDailyHandler);
    }

    /// <summary>
    /// Removal goes by id alone, so it also removes an executor that other code registered for
    /// these ids.
    /// </summary>
    public static void UnRegisterAllCallback()
    {
        MessageDispatcher.UnregisterCallback((ushort)NetStatus.AccountOwnerReconnect, OnNetStatus_AccountOwnerReconnect);
        MessageDispatcher.UnregisterCallback((ushort)NetStatus.SessionTimeout, OnNetStatus_SessionTimeout);
        MessageDispatcher.UnregisterCallback((ushort)NetStatus.ServerShutdown, OnNetStatus_ServerShutdown);
        MessageDispatcher.UnregisterCallback((ushort)NetStatus.ServerFullLogin, OnNetStatus_ServerFullLogin);
        MessageDispatcher.UnregisterCallback((ushort)PushMsg.RefreshPlayer, OnRefreshPlayerHandler);
        MessageDispatcher.UnregisterCallback((ushort)PushMsg.ExtraPush, OnExtraPushHandler);
        MessageDispatcher.UnregisterCallback((ushort)PushMsg.MsgRefreshDaily, OnMsgRefreshDailyHandler);
    }


    static private void OnPlayerLogout(ushort msgId, Swift.Lib.Dbase args)
    {
        MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSIONLISTENER_35", "服务器连接已断开 ：") + msgId, null);
    }

    /// <summary>
    /// Each entry of "arr" is applied to the player, then the changes are flushed once. A missing
    /// "arr" throws, which ProcessCommand catches and logs.
    /// </summary>
    static private void OnRefreshPlayer(ushort msgId, Swift.Lib.Dbase args)
    {
        var arr = args.QueryDbaseList("arr");
        for (var i = 0; i < arr.Count; i++)
        {
            PlayerMgr.Instance.Player.Refresh(arr[i]);
        }
        PlayerMgr.Instance.Player.FlushDirtyObject();
    }

    /// <summary>
    /// The whole push is processed as one extra response, the same handling that replies get in the
    /// send loop.
    /// </summary>
    static private void OnExtraPush(ushort msgId, Swift.Lib.Dbase args)
    {
        ExtraResponseMgr.Instance.ProcessExtraResponse(PlayerMgr.Instance.Player, args);
        PlayerMgr.Instance.Player.FlushDirtyObject();
    }

    static private void OnMsgRefreshDaily(ushort msgNo, Swift.Lib.Dbase args)
    {
        DailyRefreshMgr.Instance.OnMsgRefreshDaily(args);
    }
}
