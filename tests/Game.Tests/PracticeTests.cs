using System;
using System.Linq;
using Swift.Lib;
using UnityEngine;
using Xunit;
using static LoginTests;

// The practice tab (MainDlg Tab3 → DlgPractice), logged in through the real first scene
// and the game server stand-in (LoginTests' harness), driven by clicks. The new player has the
// first skill-tree floor open, every course learned, both gongfa not begun, every task not done, no
// gongfa points and no 心法残页, 武功残卷 or fatigue drug.
public class PracticeTests : IDisposable
{
    readonly LoginTests session = new LoginTests();

    public void Dispose()
    {
        session.Dispose();
    }

    void Open(string name, int button)
    {
        // a device that has not planned (the last plan) nor seen the level-up guide
        PlayerPrefs.DeleteKey("course");
        PlayerPrefs.DeleteKey("UpgradeSkill");
        session.LogIn(name);
        Click("MainDlg/Tab3");
        Click("DlgPractice/Btn" + button);
        EngineHost.Frame(0.03f);
    }

    [Fact]
    public void UnlockingTheNextFloorAndLearningASkillForItsItemShowTheTips()
    {
        Open("铁手", 302);
        string screen = EngineHost.Dump();
        // the first floor is open: its skills in their rank's colour, the others grey
        Assert.Contains("<color=#FFFFFF>罗汉拳</color>", screen);
        Assert.Contains("<color=grey>回风剑法</color>", screen);

        // rows made from one template share their names: #N is the Nth on the screen
        Click("floorItem(Clone)/btnactivate#2");
        screen = EngineHost.Dump();
        Assert.Contains("银币", screen);
        Assert.DoesNotContain("unlockTip", screen); // a floor with no conditions has none unmet
        Click("SkillUnlockDlg/btnUnlock");
        session.WaitFor(4000, "SkillUnlockTipDlg");
        Assert.Equal(500, PlayerMgr.Instance.Player.Profile.Money); // the floor's reward
        Click("SkillUnlockTipDlg/imgBg");
        // opened again, the dialog's row shows that floor's skills in their rank's colour
        Click("floorItem(Clone)/btnactivate#3");
        screen = EngineHost.Dump();
        Assert.Contains("<color=#5FD35F>铁布衫</color>", screen.Substring(screen.IndexOf("SkillUnlockDlg")));
        Click("SkillUnlockDlg/btnCancel");

        // 罗汉拳 takes one 武功残卷
        Click("item(Clone)/icon/frame#2");
        Click("btnlearn"); // on CommonInfo/DlgSkillInfo
        session.WaitFor(4010, "武功残卷不足");
        Assert.Null(PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(201));

        Give(3202, 1);
        Click("item(Clone)/icon/frame#2");
        Click("btnlearn");
        session.WaitFor(4010, "SkillLearnTipDlg");
        Assert.Contains("攻击+5", EngineHost.Dump());
        Assert.Equal(0, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3202));
    }

    // Activating takes a 心法残页, the next point 10 gongfa points (the task 修炼心法1次 gives them);
    // short of either, the gongfa stays as it was.
    [Fact]
    public void AGongfaIsActivatedAndUpgradedForTheCostItShowsAndRefusedShortOfIt()
    {
        Open("铁手", 303);
        Click("goItem(Clone)/goInactive#1"); // 吐纳术
        Assert.Contains("txtCount \"<color=red>0</color> / 1\"", EngineHost.Dump());
        Click("GongfaDlg/btnActivate");
        session.WaitFor(3930, "心法残页不足");
        Assert.Contains("未激活", EngineHost.Dump());

        Give(3201, 1);
        Click("GongfaDlg/btnActivate");
        session.WaitFor(3930, "GongfaUpgradeTipDlg");
        string screen = EngineHost.Dump();
        Assert.Contains("领悟效果激活：气血上限提高5%", screen);
        Assert.Contains("心法评分：10", screen);
        Assert.Contains("当前：1层 0/3", screen);
        Assert.Equal(0, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3201));
        Click("GongfaUpgradeTipDlg/imgBg");

        Click("GongfaDlg/btnUpgrade");
        session.WaitFor(3930, "功法点不足");
        Click("GongfaListDlg/btnGift");
        Click("btnreceive");
        session.WaitFor(3300, "txtGFPoint \"10\"");
        Click("TaskDlg/BackBtn");
        Click("GongfaDlg/btnUpgrade");
        session.WaitFor(3930, "心法评分：15");
        Assert.Contains("当前：1层 1/3", EngineHost.Dump());
        Assert.Equal(0, PlayerMgr.Instance.Player.GrowProfile.GongfaPoint);
    }

    // Six picks make a plan; the run shows each course, then the sum of what it gave. Once the
    // fatigue is full (two plans) the plan asks for a drug instead: none in the bag is refused;
    // three 回春丹 take 90 off, and the plan runs again.
    [Fact]
    public void APlanOfSixCoursesRunsAndWithFullFatigueADrugTakesItOff()
    {
        Open("铁手", 302);
        Click("SkillTreeDlg/btnPlan");
        for (int i = 0; i < 3; i++)
        {
            Click("tfPool/goItem(Clone)/imgItem#1"); // 站桩
            Click("tfPool/goItem(Clone)/imgItem#2"); // 举石锁
        }
        Assert.Contains("txtCount \"(6/6)\"", EngineHost.Dump());

        Click("PlanDlg/btnExecute");
        session.WaitFor(3800, "正在练习站桩");
        LoginTests.RunUntil(() => EngineHost.Dump().Contains("PlanEndTipDlg"));
        string screen = EngineHost.Dump();
        Assert.Contains("气血资质 <color=#cefbde>+3</color>", screen);
        Assert.Contains("攻击资质 <color=#cefbde>+3</color>", screen);
        Assert.Contains("疲劳 <color=red>+60</color>", screen);
        Assert.Contains("60 / 100", screen);
        Assert.Equal(3, PlayerMgr.Instance.Player.Profile.QiXueZiZhi);
        Assert.Equal(3, PlayerMgr.Instance.Player.Profile.GongJiZiZhi);
        Click("PlanEndTipDlg/btnBack");

        for (int run = 0; run < 2; run++)
        {
            Click("DlgPractice/Btn302");
            Click("SkillTreeDlg/btnPlan");
            Click("PlanDlg/btnExecute"); // the last plan is picked again
            LoginTests.RunUntil(() => EngineHost.Dump().Contains(run == 0 ? "PlanEndTipDlg" : "PlanUseDrugDlg"));
        }
        Assert.Contains("120 / 100", EngineHost.Dump());
        Click("PlanUseDrugDlg/btnUse");
        session.WaitFor(3950, "回春丹不足");
        Assert.Equal(120, PlayerMgr.Instance.Player.Profile.Fatigue);
        Click("PlanUseDrugDlg/btnClose");

        Give(3034, 3);
        Click("PlanDlg/btnExecute");
        Assert.Contains("txtCount \"3 / 3\"", EngineHost.Dump());
        Click("PlanUseDrugDlg/btnUse");
        LoginTests.RunUntil(() => !EngineHost.Dump().Contains("PlanUseDrugDlg"));
        Assert.Equal(30, PlayerMgr.Instance.Player.Profile.Fatigue);
        Assert.Equal(0, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3034));
        Assert.Equal(1, PlayerMgr.Instance.Player.Profile.GetTaskState(2)); // 服用丹药1次: done
        Click("PlanDlg/btnExecute");
        session.WaitFor(3800, "90 / 100");
        Assert.Equal(3, session.server.Received.Count(id => id == 3800));
    }

    [Fact]
    public void TheGuideFollowsTheFirstPlanThatRaisedASkill()
    {
        session.server.Replies[3800] = new Dbase { { "errType", 0 }, { "sk", new int[] { 2011 } } };
        Open("铁手", 302);
        Click("SkillTreeDlg/btnPlan");
        for (int i = 0; i < 6; i++)
        {
            Click("tfPool/goItem(Clone)/imgItem#1");
        }
        Click("PlanDlg/btnExecute");
        LoginTests.RunUntil(() => EngineHost.Dump().Contains("GuideDlg"));
        Assert.Contains("罗汉拳", EngineHost.Dump());

        Click("GuideDlg/bg");
        Assert.Contains("练功让你的武功有了长进。", EngineHost.Dump());
        Click("GuideDlg/bg");
        Click("GuideDlg/bg");
        Assert.Contains("铁手，武功升级后去武功秘籍看看新的效果吧！", EngineHost.Dump());
        Assert.Contains("点击屏幕关闭", EngineHost.Dump());
        Click("GuideDlg/bg");
        Assert.DoesNotContain("GuideDlg", EngineHost.Dump());
    }

    // A done task is claimed; an open one with a route goes to the screen that route names.
    [Fact]
    public void ClaimingADoneTaskTakesItsRewardAndGoFollowsTheTaskRoute()
    {
        Open("铁手", 303);
        Give(3201, 1);
        Click("goItem(Clone)/goInactive#1");
        Click("GongfaDlg/btnActivate"); // done: 修炼心法1次
        session.WaitFor(3930, "GongfaUpgradeTipDlg");
        Click("GongfaUpgradeTipDlg/imgBg");
        Click("GongfaListDlg/btnGift");
        Click("btnreceive");
        session.WaitFor(3300, "功法点+10");
        Assert.DoesNotContain("修炼心法1次", EngineHost.Dump());
        Assert.Contains("txtGFPoint \"10\"", EngineHost.Dump());

        Click("btngo"); // 练功1轮
        string screen = EngineHost.Dump();
        Assert.DoesNotContain("TaskDlg", screen);
        Assert.Contains("SkillTreeDlg", screen);
    }

    // Only the floor after the last open one can be unlocked; a floor further on only shows what
    // it holds. A refused unlock shows the server's reason and leaves the dialog open.
    [Fact]
    public void OnlyTheNextFloorUnlocksAndARefusalShowsTheReason()
    {
        session.server.Replies[4000] = new Dbase { { "errType", 3 }, { "errDesc", "条件未达成" } }; // COMMON_ERR
        Open("铁手", 302);
        Click("floorItem(Clone)/lockicon#3");
        string screen = EngineHost.Dump();
        Assert.Contains("铁布衫", screen.Substring(screen.IndexOf("SkillUnlockDlg")));
        Assert.DoesNotContain("btnUnlock", screen);
        Click("SkillUnlockDlg/btnCancel");

        Click("floorItem(Clone)/btnactivate#2");
        Click("SkillUnlockDlg/btnUnlock");
        session.WaitFor(4000, "条件未达成");
        Assert.Contains("btnUnlock [button]", EngineHost.Dump());
        Assert.DoesNotContain("SkillUnlockTipDlg", EngineHost.Dump());
    }

    // The plan runs only with six picks; a task not done and with no route only says so.
    [Fact]
    public void APlanNeedsSixPicksAndATaskWithoutARouteSaysItIsNotDone()
    {
        Open("铁手", 302);
        Click("SkillTreeDlg/btnPlan");
        Click("tfPool/goItem(Clone)/imgItem#1");
        Assert.Contains("btnExecute [button, disabled]", EngineHost.Dump());
        Click("PlanDlg/btnClose");

        Click("DlgPractice/Btn303");
        Click("GongfaListDlg/btnGift");
        Click("TaskDlg/tgmain");
        Click("btnincomplete");
        Assert.Contains("该任务尚未完成", EngineHost.Dump());
    }
}
