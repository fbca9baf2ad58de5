using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Game.Config;
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LoginTests;

// The battle jobs, from a map cell (MapDlg's grid tap explores it through ExploreMgr) to
// the summary. Logged in against the game server stand-in, which opens the first chapter's cells
// and answers a won battle (3750) with the reward row's bonus and the cell's progress. The shipped
// cells: 山道 (stages 1-1, 1-2), 少林寺 (a tower of four floors), 林间 (a trial of three skills).
public class BattleScreenTests : IDisposable
{
    const int TowerCell = 5, TrialCell = 3;

    readonly LoginTests session = new LoginTests();

    // The first scene (LoginTests' harness), logged in as a new player.
    public BattleScreenTests()
    {
        session.LogIn("张无忌");
    }

    public void Dispose()
    {
        session.Dispose();
    }

    // Runs frames (0.1 s of game time each; the network answers between them) until done.
    static void RunUntil(Func<bool> done)
    {
        for (DateTime end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(2))
        {
            Assert.True(DateTime.Now < end, EngineHost.Dump());
            EngineHost.Frame(0.1f);
        }
    }

    // the hero strong enough for the shipped npcs (stats as the server sends them), past the stages
    // that unlock speed and skip
    static void Strong()
    {
        var profile = PlayerMgr.Instance.Player.Profile;
        profile.QiXue = 300;
        profile.GongJi = 60;
        profile.FangYu = 20;
        profile.MainStage = 10102;
    }

    // taps the map's cell of that name
    static void Tap(string cell)
    {
        Transform grids = EngineHost.Find("MapDlg/goGridContent", out _).transform;
        Transform item = Enumerable.Range(0, grids.childCount).Select(i => grids.GetChild(i))
            .First(t => t.Find("txtName") != null && t.Find("txtName").GetComponent<Text>().text == cell);
        item.GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame(0.1f);
    }

    static string Text(string path)
    {
        string error;
        return EngineHost.Find(path, out error).GetComponent<Text>().text;
    }

    [Fact]
    public void MapStageIsFoughtAndAWinIsSentAndItsBonusShownThenTheNextStage()
    {
        Strong();
        Tap("山道");
        Assert.Equal("1-1", Text("StageViewDlg/StageTxt"));

        Click("StageViewDlg/BattleBtn");
        EngineHost.Frame(0.1f);
        // the neili contest first, then the fight round by round
        Assert.Contains("BattleNeiliDlg", EngineHost.Dump());
        RunUntil(() => EngineHost.Dump().Contains("第1回合"));
        Assert.Equal(new ushort[] { 1000, 1002 }, session.server.Received);
        RunUntil(() => EngineHost.Dump().Contains("SummaryDlg"));

        // the stage's reward row; the cell now holds the stage won
        Assert.Equal(3750, session.server.Received.Last());
        Assert.Equal("100", Text("Win/BonusLst/BonusItem(Clone)/count"));
        Assert.Equal(100, PlayerMgr.Instance.Player.Profile.Money);
        Assert.Equal(10101, PlayerMgr.Instance.Player.Profile.Cells.QueryInt("2"));
        Assert.DoesNotContain("BattleDlg", EngineHost.Dump());

        // on to the cell's next stage, the second of two
        Click("Win/goSkip/btnSkip");
        EngineHost.Frame(0.1f);
        Assert.Contains("BattleDlg", EngineHost.Dump());
        Assert.Contains("txtTip \"1/2\"", EngineHost.Dump());
        Assert.DoesNotContain("SummaryDlg", EngineHost.Dump());
    }

    [Fact]
    public void LostStageSendsNothingAndTheLosePanelLeadsToTheHero()
    {
        // a hero without hp loses
        PlayerMgr.Instance.Player.Profile.QiXue = 0;
        Tap("山道");
        Click("StageViewDlg/BattleBtn");
        RunUntil(() => EngineHost.Dump().Contains("SummaryDlg"));

        Assert.DoesNotContain((ushort)3750, session.server.Received);
        Assert.Equal("山贼", Text("Lose/npcLst/0/Name"));
        Click("Lose/btnjumphero");
        EngineHost.Frame(0.1f);
        Assert.Contains("DlgHeroInfo", EngineHost.Dump());
        Assert.DoesNotContain("SummaryDlg", EngineHost.Dump());
    }

    [Fact]
    public void BattleSpeedsUpSkipsToTheSummaryAndALossIsRetried()
    {
        Strong();
        PlayerMgr.Instance.Player.Profile.QiXue = 0;
        Tap("山道");
        Click("StageViewDlg/BattleBtn");
        EngineHost.Frame(0.1f);

        Click("BattleDlg/AmpBtn");
        Assert.Equal("X2", Text("BattleDlg/AmpTxt"));
        Assert.Equal(2f, Time.timeScale);
        Click("BattleDlg/SkipBtn");
        EngineHost.Frame(0.1f);
        Assert.Contains("秒后重新挑战", Text("Lose/txtContinue"));
        Assert.Equal(1, Time.timeScale);

        // the countdown ends in a retry, at the chosen speed
        RunUntil(() => EngineHost.Dump().Contains("BattleDlg"));
        Assert.DoesNotContain("SummaryDlg", EngineHost.Dump());
        Assert.Equal("X2", Text("BattleDlg/AmpTxt"));
    }

    [Fact]
    public void TowerFloorIsFought()
    {
        Strong();
        ExploreMgr.Instance.ExploreCell(TowerCell);
        EngineHost.Frame(0.1f);
        Assert.Equal("少林寺", Text("TowerDlg/txtTitle"));

        // floors top down: the fourth item is the first floor, the one to fight
        Transform floor = EngineHost.Find("TowerDlg/Lst", out _).transform.GetChild(3);
        Assert.Equal("1-1", floor.Find("StageTxt").GetComponent<Text>().text);
        floor.Find("Fight/BattleBtn").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => EngineHost.Dump().Contains("SummaryDlg"));

        Assert.Equal(3750, session.server.Received.Last());
        Assert.Contains("秒后进入下一关", Text("Win/txtcontinue"));
        Assert.Equal(10105, PlayerMgr.Instance.Player.Profile.TowerStage);
    }

    [Fact]
    public void TrialWithThreeChosenSkillsIsSentAndItsBonusShown()
    {
        // three learned skills (the skill tree's 4010 adds them)
        foreach (int gid in new[] { 1, 201, 202 })
        {
            PlayerMgr.Instance.Player.SkillMgr.Refresh(new Dbase() { { "k" + gid, new Dbase() { { "token", "k" + gid }, { "gid", gid }, { "lvl", 1 } } } });
        }
        Assert.Equal("谜题剩余完成次数：5/5", Text("MapDlg/txtTrialTip"));
        Tap("林间");
        Assert.Equal("0/3", Text("TrialDlg/QualityTxt"));

        // each slot's picker lists the skills not yet chosen
        foreach (string slot in new[] { "s1", "s2", "s3" })
        {
            Click("TrialDlg/Skill/" + slot + "/btn");
            EngineHost.Frame(0.1f);
            Click("container/item(Clone)/btnwear#1");
            EngineHost.Frame(0.1f);
        }
        Assert.Equal("3/3", Text("TrialDlg/QualityTxt"));

        // sent: the trial's reward row, and the cell is passed (the trial screen closes)
        Click("TrialDlg/ConfirmBtn");
        RunUntil(() => EngineHost.Dump().Contains("BonusDlg"));
        Assert.Equal(3750, session.server.Received.Last());
        Assert.Equal("500", Text("BonusDlg/Lst/BonusItem(Clone)/count#1"));
        Assert.Equal(500, PlayerMgr.Instance.Player.Profile.Money);
        Assert.Equal("谜题剩余完成次数：4/5", Text("MapDlg/txtTrialTip"));
        Assert.DoesNotContain("TrialDlg", EngineHost.Dump());
        Assert.Equal(0, PlayerMgr.Instance.Player.Profile.Cells.QueryInt(TrialCell.ToString()));
    }
}
