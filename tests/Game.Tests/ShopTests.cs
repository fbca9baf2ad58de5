using System;
using System.Linq;
using Swift.Lib;
using Swift.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LoginTests;

// The shop, camp and sign-in, logged in through the real first scene and the game
// server stand-in (LoginTests' harness), driven by clicks. The stand-in stocks the new player's shops
// from the shop and loot tables (金疮药 for 20 and 大还丹 for 50 silver, 进货令 for 50 gold) and
// keeps what each request costs and credits; the new player has no money, the first day's sign-in
// gives 1000 silver.
public class ShopTests : IDisposable
{
    readonly LoginTests session = new LoginTests();

    public void Dispose()
    {
        session.Dispose();
    }

    static void OpenTab(int tab)
    {
        Click("MainDlg/Tab" + tab);
        EngineHost.Frame(0.03f);
    }

    // the camp's rows share one name; the user tells them apart by the building's name
    static void NameCampRow(string building, string name)
    {
        Transform rows = EngineHost.Find("TentDlg/tfContent", out _).transform;
        Enumerable.Range(0, rows.childCount).Select(rows.GetChild)
            .Single(t => t.Find("txtName").GetComponent<Text>().text == building).name = name;
    }

    [Fact]
    public void SigningInCreditsTheDayShowsItSignedAndASecondTryIsRefused()
    {
        session.LogIn("签到");
        session.SignIn();
        string screen = EngineHost.Dump();
        Assert.Contains("HadGetBtn", screen);
        Assert.DoesNotContain("GetBtn [button]", screen.Replace("HadGetBtn", string.Empty));
        OpenTab(2);
        Assert.Contains("Money \"1000\"", EngineHost.Dump());

        Dbase reply = null;
        GameSession.Instance.SendAsyn(3504, new Dbase("sign", 1), r => reply = r);
        RunUntil(() => reply != null);
        Assert.Equal("今日已签到", RpcResponseUtil.Desc(reply));
        Assert.Equal(1000, PlayerMgr.Instance.Player.Profile.Money);
    }

    [Fact]
    public void BuyingPaysThePriceAndPutsTheGoodsInTheBagAndAShortPurchaseIsRefused()
    {
        session.LogIn("掌柜");
        OpenTab(2);
        Assert.Contains("<color=red>20</color>", EngineHost.Dump());
        Click("btnBuy#1");
        session.WaitFor(3501, "银两不足");
        Assert.Equal(0, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3101));

        session.SignIn();
        OpenTab(2);
        Click("btnBuy#1");
        session.WaitFor(3501, "金疮药</color>+1");
        Click("btnBuy#1"); // the 金疮药 row is sold out: the next row
        session.WaitFor(3501, "大还丹</color>+1");
        Assert.Contains("Money \"930\"", EngineHost.Dump());
        Assert.DoesNotContain("btnBuy", EngineHost.Dump());

        OpenTab(5);
        Assert.Contains("txtCapacity \"6/300\"", EngineHost.Dump());
        Assert.Equal(1, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3101));
        Assert.Equal(1, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3102));
    }

    [Fact]
    public void RestockDrawsTheRowsAnewAndAfterTheFreeOneItsPriceIsPaid()
    {
        session.LogIn("掌柜");
        session.SignIn();
        OpenTab(2);
        Click("btnBuy#1");
        session.WaitFor(3501, "金疮药</color>+1");

        Click("ShopDlg/RefreshBtn");
        RunUntil(() => EngineHost.Dump().Contains("txtRefreshTimes \"1/10\""));
        Assert.Equal(2, EngineHost.Dump().Split("btnBuy").Length - 1);
        Assert.Contains("Money \"980\"", EngineHost.Dump());

        Click("ShopDlg/RefreshBtn");
        Assert.Contains("是否花费100银币进货", EngineHost.Dump());
        Click("MsgBoxDlg/OKBtn");
        RunUntil(() => EngineHost.Dump().Contains("txtRefreshTimes \"2/10\""));
        Assert.Contains("Money \"880\"", EngineHost.Dump());
    }

    [Fact]
    public void IdleEarningsFollowTheCampAndAClaimStraightAfterGivesNothing()
    {
        session.LogIn("掌柜");
        session.SignIn();
        OpenTab(6);
        NameCampRow("全维仙铺", "Money");
        Click("Money/btnUpgrade");
        session.WaitFor(3507, "全维仙铺升至1级");

        // twelve hours (the most kept) at the first level's rate, the same on both screens
        Assert.Contains("txtProductNum \"银币产出：6/分钟\"", EngineHost.Dump());
        Click("TentDlg/btnGet");
        Assert.Contains("MoneyVal \"+6/分\"", EngineHost.Dump());
        Click("AFKDlg/GetBtn");
        session.WaitFor(3500, "BonusDlg");
        Assert.Contains("count \"4320\"", EngineHost.Dump());
        Assert.Equal(5220, PlayerMgr.Instance.Player.Profile.Money);
        Click("BonusDlg/BG");

        Click("TentDlg/btnGet");
        Click("AFKDlg/GetBtn");
        RunUntil(() => session.server.Received.Count(id => id == 3500) == 2);
        EngineHost.Frame(0.1f);
        Assert.Contains("AFKDlg", EngineHost.Dump());
        Assert.Equal(5220, PlayerMgr.Instance.Player.Profile.Money);
    }

    [Fact]
    public void UpgradingACampBuildingRaisesItsLevelAndPaysTheCostItShows()
    {
        session.LogIn("掌柜");
        session.SignIn();
        OpenTab(6);
        NameCampRow("全维仙铺", "Money");
        Assert.Contains("txtCostNum \"100\"", EngineHost.Dump());
        Click("Money/btnUpgrade");
        session.WaitFor(3507, "全维仙铺升至1级");
        Assert.Contains("txtLvl \"LV.1\"", EngineHost.Dump());
        Assert.Contains("txtCostNum \"200\"", EngineHost.Dump());
        Assert.Equal(900, PlayerMgr.Instance.Player.Profile.Money);
    }
}
