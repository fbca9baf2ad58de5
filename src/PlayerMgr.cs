/*
 * Holds the player's data built from the game server's login reply, and the login data kept for
 * relogin (account, ticket, guid, lsIp, lsPort, custody).
 */
using DraroTia;
using Swift.Lib;

public class PlayerMgr
{
    public static PlayerMgr Instance = new PlayerMgr();

    // reply key of each part -> its refresh key (PlayerData)
    private static readonly string[,] parts =
    {
        { "profile", "playerP" }, { "heroprofile", "heroP" }, { "skillprofile", "skillP" },
        { "stuffprofile", "stuffP" }, { "shop0", "shop0" }, { "shop1", "shop1" }, { "shop2", "shop2" },
        { PlayerData.KEY_FIELD_GROWP, "growP" }, { "notice", "notice" }, { PlayerData.KEY_FIELD_STATP, "staticP" },
    };

    public PlayerData Player { get; private set; }

    public Dbase LoginData { get; private set; }

    private PlayerMgr()
    {
        LoginData = new Dbase();
    }

    public void CreatePlayerData(Dbase response)
    {
        if (Player != null)
        {
            Player.Dispose();
        }
        Player = new PlayerData(response.QueryString("guid"), response);
        Player.Init();
    }

    /// <summary>
    /// 重连后刷新玩家数据(保留现有对象与监听)
    /// </summary>
    public void ReBuildPlayerData(Dbase response)
    {
        if (Player == null || Player.Guid != response.QueryString("guid"))
        {
            CreatePlayerData(response);
            return;
        }
        for (int i = 0; i < parts.GetLength(0); i++)
        {
            Dbase info = response.QueryDbase(parts[i, 0]);
            if (info != null)
            {
                Player.Refresh(new Dbase() { { "rKey", parts[i, 1] }, { "rInfo", info } });
            }
        }
        Player.FlushDirtyObject();
    }
}
