/*
 * Screen layout checks run against the live scene. Each test gets a new LoginTests, and so a fresh
 * local GameServer, cleared PlayerPrefs and a rebuilt first scene; Dispose stops that server. Taps
 * go through LoginTests.Click, imported with using static, which asserts that there was no error
 * but runs no frame afterwards. Results are read from the EngineHost.Dump text or from a Text
 * component found by its path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LoginTests;

// Screens laid out as their prefabs would be (the views under data/Resources/Prefabs),
// logged in through the real first scene and the game server stand-in (LoginTests' harness).
public class LayoutTests : IDisposable
{
    readonly LoginTests session = new LoginTests();

    public void Dispose()
    {
        session.Dispose();
    }

    static string Text(string path)
    {
        return EngineHost.Find(path, out _).GetComponent<Text>().text;
    }

    static int Count(string shown)
    {
        // Regex.Escape makes SHOWN match literally, so brackets, dots and newlines count as
        // themselves. The result is the number of non-overlapping matches in one dump: for
        // example, 7 for the seven sign-day rows below.
        return Regex.Matches(EngineHost.Dump(), Regex.Escape(shown)).Count;
    }

    [Fact]
    public void EachStatTappedShowsItsTip()
    {
        session.LogIn("少侠");
        Click("MainDlg/Tab1");
        Click("btnInfo");
        Click("txtQX");
        Assert.Contains("TitleTxt \"气血\"", EngineHost.Dump());
        Click("txtGJZZ");
        Assert.Contains("TitleTxt \"攻击资质\"", EngineHost.Dump());
    }

    [Fact]
    public void PicksShowInTheSelectedRowsAndATapTakesOneBack()
    {
        PlayerPrefs.DeleteKey("course");
        session.LogIn("铁手");
        Click("MainDlg/Tab3");
        Click("DlgPractice/Btn302");
        Click("SkillTreeDlg/btnPlan");
        // The #N suffix picks the Nth object that matches the path. One tap on the first pool item
        // and five on the second make six picks in all.
        Click("tfPool/goItem(Clone)/imgItem#1"); // 站桩
        for (int i = 0; i < 5; i++)
        {
            Click("tfPool/goItem(Clone)/imgItem#2"); // 举石锁
        }
        Assert.Equal("站桩", Text("tfSelected/0/txtName"));

        // Tapping the first selected row takes 站桩 back out. The five 举石锁 picks shift up to row 0,
        // and the count reads five of six.
        Click("tfSelected/0/imgItem");
        Assert.Equal("举石锁", Text("tfSelected/0/txtName"));
        Assert.Equal("(5/6)", Text("PlanDlg/txtCount"));
    }

    [Fact]
    public void TheSignDialogShowsSevenDays()
    {
        session.LogIn("签到");
        Click("MainDlg/Tab1");
        Click("btnSign");
        // The newlines and the four-space indent tie each match to a whole dump line reading
        // ctrls, so each sign-day entry counts once.
        Assert.Equal(7, Count("\n    ctrls\n"));
        Assert.Contains("TimeTxt \"6天后\"", EngineHost.Dump());
    }

    [Fact]
    public void OnlyTheCurrentTowerFloorOffersAFight()
    {
        session.LogIn("张无忌");
        // The cell is explored directly, without tapping the map. The 0.1 s frame lets the screen
        // build before it is dumped.
        ExploreMgr.Instance.ExploreCell(5); // 少林寺, four floors
        EngineHost.Frame(0.1f);
        Assert.Equal(1, Count("BattleBtn"));
        // The button's grandparent is taken as its floor row, and that row's StageTxt must read
        // 1-1.
        Transform floor = EngineHost.Find("BattleBtn", out _).transform.parent.parent;
        Assert.Equal("1-1", floor.Find("StageTxt").GetComponent<Text>().text);
    }

    [Fact]
    public void OneTapOnAllBringsTheWholeBagBack()
    {
        session.LogIn("少侠");
        Click("MainDlg/Tab5");
        string all = EngineHost.Dump();
        Click("PackDlg/tgEquip");
        Assert.Contains("tgAll [ ]", EngineHost.Dump());

        Click("PackDlg/tgAll");
        // Switching back to All must reproduce the first dump exactly, so filtering leaves nothing
        // behind in the list.
        Assert.Equal(all, EngineHost.Dump());
        Click("PackDlg/tgAll"); // the one on: nothing changes
        Assert.Equal(all, EngineHost.Dump());
    }

    [Fact]
    public void TheTrialTakesNoConfirmBeforeThreeSkills()
    {
        session.LogIn("张无忌");
        ExploreMgr.Instance.ExploreCell(3); // 林间
        EngineHost.Frame(0.1f);
        Assert.Contains("ConfirmBtn [button, no click]", EngineHost.Dump());
        // For a button marked no click, EngineHost.Click returns an error text, so non-null is
        // expected here and the dialog stays open.
        Assert.NotNull(EngineHost.Click("TrialDlg/ConfirmBtn"));
        Assert.Contains("TrialDlg", EngineHost.Dump());
    }

    [Fact]
    public void TheBagShowsEachItemsIcon()
    {
        session.LogIn("少侠");
        Click("MainDlg/Tab5");
        string screen = EngineHost.Dump();
        Assert.Contains("head [img 1001]", screen); // 青锋剑
        Assert.Contains("head [img 3001]", screen); // 小礼包
    }

    // The Player's script: `server drop` goes to the server after the login's wait, and the next
    // request logs in again.
    [Fact]
    public void AServerLineActsInItsTurn()
    {
        var lines = new ServerInput(session.server);
        StandIn.Program.ServerInput = lines;
        try
        {
            StandIn.Program.Run(new StringReader("type ipfMyName 少侠\nclick btnLogin\nwait 2\nserver drop\nwait 0.3\n"
                + "click MainDlg/Tab1\nclick btnSign\nclick SignDlg/ctrls/GetBtn\nwait 1\n"));
        }
        finally
        {
            StandIn.Program.ServerInput = null;
        }
        // At the drop, only the first login's 1000 and 1002 have arrived. The sign request 3504
        // then causes a new login, 1001 and 1003, before it is received.
        Assert.Equal(new ushort[] { 1000, 1002 }, lines.AtDrop);
        Assert.Equal(new ushort[] { 1000, 1002, 1001, 1003, 3504 }, session.server.Received);
    }

    // the server stand-in's standard input, as its Program reads a `drop`
    class ServerInput : StringWriter
    {
        readonly GameServer server;
        internal ushort[] AtDrop;

        internal ServerInput(GameServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Only WriteLine(string) is overridden, and it never calls base, so written lines are not
        /// kept. A drop line snapshots Received before DropClients, so AtDrop holds exactly the
        /// requests seen up to the drop.
        /// </summary>
        public override void WriteLine(string line)
        {
            if (line == "drop")
            {
                AtDrop = server.Received.ToArray();
                server.DropClients();
            }
        }
    }
}
