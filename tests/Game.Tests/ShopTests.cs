using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LoginTests;

// Issue 10: the shop and camp tabs, logged in through the real first scene and the game server
// stand-in (LoginTests' harness), driven by clicks. The stand-in stocks the new player's shops from
// the shop and loot tables: one free 金疮药 in the silver shop, one 进货令 for 50 gold in the gold shop.
public class ShopTests : IDisposable
{
    readonly LoginTests session = new LoginTests();

    public void Dispose()
    {
        session.Dispose();
    }

    void OpenShop()
    {
        session.LogIn("掌柜");
        Click("MainDlg/Tab2");
        EngineHost.Frame(0.03f);
    }

    [Fact]
    public void SigningInForTheDayShowsItsReward()
    {
        // the hero tab's sign button; the day's row is the placeholder's one blank day
        session.LogIn("签到");
        EngineHost.Frame(0.03f);
        Click("MainDlg/Tab1");
        Click("btnSign");
        Click("SignDlg/ctrls/GetBtn");
        session.WaitFor(3504, "BonusDlg");
        string screen = EngineHost.Dump();
        Assert.Contains("name \"银币\"", screen.Substring(screen.IndexOf("BonusDlg")));
    }

    [Fact]
    public void BuyingSendsTheGoodsAndAnUnaffordablePriceShowsRed()
    {
        OpenShop();
        Assert.Contains("金疮药", EngineHost.Dump());

        Click("Content/Item(Clone)/btnBuy");
        session.WaitFor(3501, "金疮药</color>+1");

        // the new player has no gold: the gold shop's price is marked unaffordable
        Click("ShopDlg/Tg0");
        EngineHost.Frame(0.03f);
        string screen = EngineHost.Dump();
        Assert.Contains("进货令", screen);
        Assert.Contains("<color=red>50</color>", screen);
    }

    [Fact]
    public void TheDaysFirstRestockIsFreeAndSentAtOnce()
    {
        OpenShop();
        Assert.Contains("txtRefreshTimes \"0/10\"", EngineHost.Dump());

        Click("ShopDlg/RefreshBtn");
        session.WaitFor(3502, "商店进货成功");
        Assert.DoesNotContain("MsgBoxDlg", EngineHost.Dump());
    }

    [Fact]
    public void IdleEarningsAreClaimedFromTheCamp()
    {
        session.LogIn("掌柜");
        Click("MainDlg/Tab6");
        Click("TentDlg/btnGet");
        Assert.Contains("最多累积12小时收益", EngineHost.Dump());

        Click("AFKDlg/GetBtn");
        LoginTests.RunUntil(() => session.server.Received.ToArray().Contains((ushort)3500));
    }

    [Fact]
    public void UpgradingACampBuildingSendsItsCategory()
    {
        session.LogIn("掌柜");
        Click("MainDlg/Tab6");
        // the five rows share one name; the user tells them apart by the building's name
        Transform rows = EngineHost.Find("TentDlg/tfContent", out _).transform;
        Enumerable.Range(0, rows.childCount).Select(rows.GetChild)
            .Single(t => t.Find("txtName").GetComponent<Text>().text == "全维仙铺").name = "Money";

        // building it (level 0 to 1) costs nothing
        Click("Money/btnUpgrade");
        session.WaitFor(3507, "全维仙铺升至");
    }
}
