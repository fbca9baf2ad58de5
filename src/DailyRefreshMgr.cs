/*
 * Tells the screens that the server's daily refresh happened (the data itself comes with
 * PushMsg.RefreshPlayer).
 */
using System;
using Swift.Lib;

public class DailyRefreshMgr
{
    public static DailyRefreshMgr Instance = new DailyRefreshMgr();

    public event Action onDailyRefresh;

    public void OnMsgRefreshDaily(Dbase args)
    {
        if (onDailyRefresh != null)
        {
            onDailyRefresh();
        }
    }
}
