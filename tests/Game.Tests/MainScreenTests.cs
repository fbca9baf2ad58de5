using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraroTia;
using Game.Config;
using Swift;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LoginTests;

// The main screen, its tabs and jumps, the message boxes, red points and rule pages, in the
// real first scene with the game server stand-in (LoginTests' harness).
public class MainScreenTests
{
    [Fact]
    public void AfterLoginEachTabOpensItsScreenAndAJumpFromAnotherScreenSwitchesTab()
    {
        using (var login = new LoginTests())
        {
            login.LogIn("掌门");
            // The order matches the tab buttons: MainDlg/TabN opens tabs[N-1], so Tab3 opens
            // DlgPractice.
            string[] tabs = { "Hero/DlgHeroInfo", "ShopDlg", "DlgPractice", "MapDlg", "PackDlg", "TentDlg" };
            // The map tab is the one on screen straight after login.
            Assert.Contains("\n  MapDlg\n", EngineHost.Dump());
            for (int tab = 1; tab <= tabs.Length; tab++)
            {
                Click("MainDlg/Tab" + tab);
                string screen = EngineHost.Dump();
                foreach (string page in tabs)
                {
                    // Exactly one page may be present per click. The newline framing matches the
                    // name only as a whole line, not inside a longer name.
                    Assert.Equal(page == tabs[tab - 1], screen.Contains("\n  " + page + "\n"));
                }
            }

            // practice → skill tree → plan: the plan's card-shop route closes both and opens the shop's third shelf
            Assert.False(DlgMgr.Instance.FindDlg("ShopDlg").transform.Find("Tg2").GetComponent<Toggle>().isOn);
            // Tg2 was checked off above, so "Tg2 [x]" at the end can only come from the plan's
            // jump route.
            Click("MainDlg/Tab3");
            Click("DlgPractice/Btn302");
            Click("SkillTreeDlg/btnPlan");
            Click("PlanDlg/btnJumpCardShop");
            string after = EngineHost.Dump();
            Assert.DoesNotContain("PlanDlg", after);
            Assert.DoesNotContain("SkillTreeDlg", after);
            Assert.Contains("\n  ShopDlg\n", after);
            Assert.Contains("Tg2 [x]", after);
        }
    }

    [Fact]
    public void JumpRouteRunsItsStepsInOrderAndStopsAtALockedFunction()
    {
        // No login here, so the route runs over the first scene.
        using (new LoginTests())
        {
            var steps = new List<int>();
            // a step may open a screen that registers the next step
            JumpMgr.Instance.Register(9001, () =>
            {
                steps.Add(9001);
                // 9002 exists only once 9001 has run, so the route below finds it only because its
                // steps run left to right.
                JumpMgr.Instance.Register(9002, () => steps.Add(9002));
            });
            JumpMgr.Instance.Register(9003, () => steps.Add(9003));
            // This row makes 9003 count as locked for the route, as the asserts further down show.
            ConfigMgr.Instance.GetSystemUnlockInfos()[9003] = new SystemUnlockInfo { id = 9003, grid_id = -1, desc = "not yet open" };

            // "0" closes what stands over the main screen; unknown steps are passed over
            MsgBoxMgr.Instance.ShowOKMessage(string.Empty, "in the way");
            JumpMgr.Instance.JumpTo("0&9001&9999&9002");
            // 9999 has no registered step, so it adds nothing and the route goes on to 9002.
            Assert.Equal(new[] { 9001, 9002 }, steps);
            Assert.DoesNotContain("in the way", EngineHost.Dump());

            steps.Clear();
            JumpMgr.Instance.JumpTo("9001&9003&9002", true);
            // 9003 is locked, so the route stops there and shows its desc. The registered 9002
            // after it never runs.
            Assert.Equal(new[] { 9001 }, steps);
            Assert.Contains("not yet open", EngineHost.Dump());

            // Called without the second argument, the same locked 9003 runs. The lock stopped the
            // route only in the call that passed true.
            JumpMgr.Instance.JumpTo("9003");
            Assert.Equal(new[] { 9001, 9003 }, steps);
        }
    }

    [Fact]
    public void TipOkAndOkCancelBoxesShowAndClose()
    {
        using (new LoginTests())
        {
            MsgBoxMgr.Instance.ShowTipMessage("a tip");
            // The first frame shows the tip. After two more seconds it has gone without any click.
            EngineHost.Frame(0.1f);
            Assert.Contains("a tip", EngineHost.Dump());
            EngineHost.Frame(2f);
            Assert.DoesNotContain("a tip", EngineHost.Dump());

            int ok = 0, cancel = 0;
            MsgBoxMgr.Instance.ShowOKMessage("Title", "just so", () => ok++);
            Assert.Contains("just so", EngineHost.Dump());
            // An OK-only box has no cancel button.
            Assert.DoesNotContain("CancelBtn", EngineHost.Dump());
            Click("MsgBoxDlg/OKBtn");
            Assert.Equal(1, ok);
            Assert.DoesNotContain("MsgBoxDlg", EngineHost.Dump());

            SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage("Title", "sure?", () => ok++, () => cancel++);
            Click("MsgBoxDlg/CancelBtn");
            // Cancel runs only its own callback, so ok stays at 1.
            Assert.Equal(1, ok);
            Assert.Equal(1, cancel);
            Assert.DoesNotContain("MsgBoxDlg", EngineHost.Dump());

            SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage("Title", "sure?", () => ok++, () => cancel++);
            Click("MsgBoxDlg/OKBtn");
            Assert.Equal(2, ok);
            Assert.Equal(1, cancel);
        }
    }

    [Fact]
    public void CdKeyBoxHandsOverTheTypedKeyAndPlainBoxesHaveNoInput()
    {
        using (new LoginTests())
        {
            string key = null;
            MsgBoxMgr.Instance.ShowCDKeyMessage("Key", k => key = k);
            // Type, like Click, returns null when it succeeds.
            Assert.Null(EngineHost.Type("MsgBoxDlg/KeyInput", "GIFT-1"));
            Click("MsgBoxDlg/OKBtn");
            Assert.Equal("GIFT-1", key);

            MsgBoxMgr.Instance.ShowOKMessage(string.Empty, "plain");
            // The key input belongs only to the key box. It is absent from a plain box.
            Assert.DoesNotContain("KeyInput", EngineHost.Dump());
        }
    }

    [Fact]
    public void TabRedPointShowsWhileATaskCanBeClaimedAndGoesWhenClaimed()
    {
        using (var login = new LoginTests())
        {
            // the practice tab's point lights when its daily-task point (3051) does
            ConfigMgr.Instance.GetRedPointInfos()[3] = new RedPointInfo { id = 3, prefabs = "MainDlg", position = "Tab3", sub_id = "3051" };
            ConfigMgr.Instance.GetRedPointInfos()[3051] = new RedPointInfo { id = 3051, prefabs = string.Empty };
            ConfigMgr.Instance.GetTaskInfos()[0] = new TaskInfo { id = 0, task_type = 1 };
            login.LogIn("红点");
            PlayerProfile profile = PlayerMgr.Instance.Player.Profile;
            profile.Age = 10;
            string error;
            Assert.Null(EngineHost.Find("MainDlg/Tab3/redpoint", out error));

            // the server's pushes: the task done, then its reward taken
            profile.TaskList = new int[] { 1 };
            // Find returns null while the point is hidden. A done task (state 1) shows it; a
            // claimed one (state 2) hides it again.
            Assert.NotNull(EngineHost.Find("MainDlg/Tab3/redpoint", out error));
            profile.TaskList = new int[] { 2 };
            Assert.Null(EngineHost.Find("MainDlg/Tab3/redpoint", out error));
        }
    }

    [Fact]
    public void BagTabRedPointShowsWhileAnItemCanBeUsedAndGoesWhenUsed()
    {
        using (var login = new LoginTests())
        {
            // the shipped row 5: the new player's two stacks of gift boxes can be used
            login.LogIn("红点");
            // One frame lets the points be counted after login.
            EngineHost.Frame(0.03f);
            string error;
            Assert.NotNull(EngineHost.Find("MainDlg/Tab5/redpoint", out error));

            Click("MainDlg/Tab5");
            Click("PackDlg/tgItems");
            Click("frame#1");
            Click("btnbatchuse");
            // Counting 3351 requests tells this use apart from the second one below. Each use is
            // done once the server has the request and BonusDlg is up.
            LoginTests.RunUntil(() => login.server.Received.ToArray().Count(id => id == 3351) == 1 && EngineHost.Find("BonusDlg", out error) != null);
            Click("BonusDlg/BG");
            // The second stack is still usable, so the point stays.
            Assert.NotNull(EngineHost.Find("MainDlg/Tab5/redpoint", out error));
            Click("frame#1");
            Click("btnbatchuse");
            LoginTests.RunUntil(() => login.server.Received.ToArray().Count(id => id == 3351) == 2 && EngineHost.Find("BonusDlg", out error) != null);
            Click("BonusDlg/BG");
            // the bag counts its points again when it opens
            Click("MainDlg/Tab4");
            Click("MainDlg/Tab5");
            Assert.Null(EngineHost.Find("MainDlg/Tab5/redpoint", out error));
        }
    }

    [Fact]
    public void RulePagesOpenForTheIdsTheScreensPassAndPrivacyGoesToTheSdk()
    {
        using (new LoginTests())
        {
            // Maps each rule id to the one label its page shows.
            var pages = new Dictionary<int, string>
            {
                { 1, "Tower" }, { 7, "Skill" }, { 8, "RankUp" }, { 9, "TestDesc" }, { 11, "Challenge" },
                { 12, "Trial" }, { 14, "Gongfa" }, { 15, "SkillTree" }, { 16, "AgeTip" },
            };
            // No login here: the login screen's age button opens RuleDlg, which the loop then
            // reuses for every id.
            Click("DlgLogin/btnAgeTip");
            Assert.Contains("  AgeTip\n", EngineHost.Dump());
            RuleDlg rule = DlgMgr.Instance.FindDlg("RuleDlg").GetComponent<RuleDlg>();
            foreach (var page in pages)
            {
                rule.SetData(page.Key);
                string screen = EngineHost.Dump();
                foreach (string name in pages.Values)
                {
                    // Per id, only that page's label may be on screen.
                    Assert.Equal(name == page.Value, screen.Contains("  " + name + "\n"));
                }
            }

            Click("RuleDlg/PrivacyBtn");
            // The privacy button leaves its SDK call in log.txt under persistentDataPath.
            Assert.Contains("MibelorSdk.Start Privacy", File.ReadAllText(Path.Combine(Application.persistentDataPath, "log.txt")));
            Click("RuleDlg/CloseBtn");
            Assert.DoesNotContain("RuleDlg", EngineHost.Dump());
        }
    }

    [Fact]
    public void ResetAndRepairAskFirstThenSendTheirRequestAndQuit()
    {
        using (var login = new LoginTests())
        {
            login.LogIn("重来");
            // Page 4 is the one with the reset and repair buttons clicked below.
            DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle).GetComponent<RuleDlg>().SetData(4);

            Click("RuleDlg/ResetBtn");
            Click("MsgBoxDlg/OKBtn");
            LoginTests.RunUntil(() => EngineHost.QuitRequested);
            // Reset sends 9000 alone and drops the saved username.
            Assert.Equal(new ushort[] { 9000 }, login.server.Received.Where(id => id >= 9000));
            Assert.False(PlayerPrefs.HasKey("username"));

            // Cleared so the wait below sees the repair's own quit.
            EngineHost.QuitRequested = false;
            Click("RuleDlg/FixBtn");
            // Cancelling sends nothing, as the list below shows: only 9002 is added.
            Click("MsgBoxDlg/CancelBtn");
            Click("RuleDlg/FixBtn");
            Click("MsgBoxDlg/OKBtn");
            LoginTests.RunUntil(() => EngineHost.QuitRequested);
            Assert.Equal(new ushort[] { 9000, 9002 }, login.server.Received.Where(id => id >= 9000));
        }
    }
}
