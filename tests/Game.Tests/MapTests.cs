using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The map tab, logged in through the real first scene and the game server stand-in
// (LoginTests' harness), driven by clicks. The stand-in's new player has the first chapter open:
// in 少室山 the start cell 山门 is passed, 山道 (stages) and 林间 (a trial) are to explore, 山寨
// and 少林寺 are locked and 后山 unseen; 嵩阳城 and 中原 ask for the second neili stage.
public class MapTests : IDisposable
{
    readonly LoginTests session = new LoginTests();

    public MapTests()
    {
        session.LogIn("探路");
    }

    public void Dispose()
    {
        session.Dispose();
    }

    static void Click(string path)
    {
        Assert.Null(EngineHost.Click(path));
        EngineHost.Frame(0.03f);
    }

    // Map cells are clones of one item, so a path can't tell them apart: tap the one named NAME
    // as the pointer would.
    static void Tap(string name)
    {
        Text label = EngineHost.Find("MapDlg", out _).GetComponentsInChildren<Text>().Single(t => t.name == "txtName" && t.text == name);
        label.GetComponentInParent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        EngineHost.Frame(0.03f);
    }

    // The visible cells under MapDlg/CONTENT: "name tip" each, in the map's order.
    static string[] Cells(string content)
    {
        return EngineHost.Find("MapDlg/" + content, out _).GetComponentsInChildren<Text>()
            .Where(t => t.name == "txtName")
            .Select(t => t.text + " " + t.transform.parent.Find("txtTip").GetComponent<Text>().text)
            .ToArray();
    }

    [Fact]
    public void TheMapShowsTheSectionAndTheChapterWithTheStateOfEachCell()
    {
        Assert.Contains("txtTitle \"少室山\"", EngineHost.Dump());
        Assert.Equal(new[] { "山门 已摆平", "山道 可探索", "林间 可探索", "山寨 摆平山道后开启", "少林寺 摆平山道或林间后开启" }, Cells("goGridContent"));
        Assert.Equal(6, EngineHost.Find("MapDlg/goGridContent", out _).transform.childCount);

        Click("MapDlg/btnEnter");
        string screen = EngineHost.Dump();
        Assert.Contains("txtTitle \"江湖\"", screen);
        Assert.Contains("总进度：12.50%", screen);
        Assert.Equal(new[] { "少室山 在此闯荡", "嵩阳城 进度:0.00%", "中原 进度:0.00%" }, Cells("goSectionContent"));
        Assert.Contains("val \"初窥门径二层二层进度\"", screen);
    }

    [Fact]
    public void EnteringASectionAndTappingACellOpensItsScreen()
    {
        Click("MapDlg/btnEnter");
        Tap("少室山");
        Assert.Contains("txtTitle \"少室山\"", EngineHost.Dump());

        Tap("山道");
        string screen = EngineHost.Dump();
        Assert.Contains("StageViewDlg", screen);
        Assert.Contains("StageTxt \"1-1\"", screen);
        Assert.Contains("NameTxt \"山道\"", screen);

        Tap("林间");
        Assert.Contains("TrialDlg", EngineHost.Dump());
    }

    [Fact]
    public void ALockedCellSaysWhyAndOpensNothing()
    {
        string before = EngineHost.Dump();
        Assert.Contains("山寨 摆平山道后开启", Cells("goGridContent"));
        Tap("山寨");
        Assert.Equal(before, EngineHost.Dump());

        // a section beyond the player's neili stage
        Click("MapDlg/btnEnter");
        Tap("嵩阳城");
        string screen = EngineHost.Dump();
        Assert.Contains("魔力境界不足\\n预计还需", screen);
        Assert.Contains("txtTitle \"江湖\"", screen);
    }

    // The server's push after a win: the cell leaves the player's cells.
    static void Won(int cell)
    {
        var profile = PlayerMgr.Instance.Player.Profile;
        var cells = new Swift.Lib.Dbase();
        cells.ImportDbase(profile.Cells);
        cells.Remove(cell.ToString());
        profile.Cells = cells;
        EngineHost.Frame(0.03f);
    }

    [Fact]
    public void AWonCellOpensItsNeighboursAndAWonSectIsAnnounced()
    {
        Tap("山道");
        Won(2);
        Assert.Equal(new[] { "山门 已摆平", "山道 已摆平", "林间 可探索", "山寨 可探索", "少林寺 可探索", "后山 摆平山寨后开启" }, Cells("goGridContent"));
        Assert.Contains("进度：33.33%", EngineHost.Dump());

        Tap("少林寺");
        Assert.Contains("TowerDlg", EngineHost.Dump());
        Won(5);
        Assert.Contains("txtContent \"探路摆平了少林寺！江湖为之震动\"", EngineHost.Dump());
    }

    [Fact]
    public void GetAndInfoButtonsOpenTheIdleEarningsAndTheMapRules()
    {
        Click("MapDlg/btnGet");
        Assert.Contains("AFKDlg", EngineHost.Dump());

        Click("MapDlg/btnInfo");
        Assert.Matches("RuleDlg\n +Challenge\n", EngineHost.Dump());
    }
}
