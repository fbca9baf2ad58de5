using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using DraroTia;
using Game.Config;
using Swift;
using Swift.Lib;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MainScreenTests
{
    static MainScreenTests()
    {
        // the shipped tables, read as the game reads them (LocalPatch under persistentDataPath)
        string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", ".."));
        string persistent = Path.Combine(Path.GetTempPath(), "MainScreenTests");
        CopyDir(Path.Combine(repo, "data", "LocalPatch"), Path.Combine(persistent, "LocalPatch"));
        EngineHost.SetPaths(Path.Combine(repo, "data"), persistent);
        if (ConfigMgr.Instance == null)
        {
            MileTro.ResourceMgr.Instance.InitApk();
            GlobalConst.LoadConstDb();
            ConfigMgr.Instance = new ConfigMgr();
            ConfigMgr.Instance.Init();
        }
    }

    static string SourceFile([CallerFilePath] string path = null)
    {
        return path;
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from))
        {
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        }
        foreach (string d in Directory.GetDirectories(from))
        {
            CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }

    // The first scene's canvases, as the Player builds them (UICanvasGroup hands them to DlgMgr).
    static void Scene()
    {
        EngineHost.Reset();
        DlgMgr.Instance.Destroy();
        GameObject group = new GameObject("UICanvasGroup");
        group.SetActive(false);
        UICanvasGroup g = group.AddComponent<UICanvasGroup>();
        g.BottomCanvas = Canvas(group, "BottomCanvas");
        g.CurBottomCanvas = Canvas(group, "CurBottomCanvas");
        g.NormalCanvas = Canvas(group, "NormalCanvas");
        g.MiddleCanvas = Canvas(group, "MiddleCanvas");
        g.TopCanvas = Canvas(group, "TopCanvas");
        group.SetActive(true);
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    static Canvas Canvas(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<Canvas>();
    }

    static void Click(string path)
    {
        Assert.Null(EngineHost.Click(path));
    }

    [Fact]
    public void TipOkAndOkCancelBoxesShowAndClose()
    {
        Scene();
        MsgBoxMgr.Instance.ShowTipMessage("a tip");
        EngineHost.Frame(0.1f);
        Assert.Contains("a tip", EngineHost.Dump());
        EngineHost.Frame(2f);
        Assert.DoesNotContain("a tip", EngineHost.Dump());

        int ok = 0, cancel = 0;
        MsgBoxMgr.Instance.ShowOKMessage("Title", "just so", () => ok++);
        Assert.Contains("just so", EngineHost.Dump());
        Assert.DoesNotContain("CancelBtn", EngineHost.Dump());
        Click("MsgBoxDlg/OKBtn");
        Assert.Equal(1, ok);
        Assert.DoesNotContain("MsgBoxDlg", EngineHost.Dump());

        SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage("Title", "sure?", () => ok++, () => cancel++);
        Click("MsgBoxDlg/CancelBtn");
        Assert.Equal(1, ok);
        Assert.Equal(1, cancel);
        Assert.DoesNotContain("MsgBoxDlg", EngineHost.Dump());

        SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage("Title", "sure?", () => ok++, () => cancel++);
        Click("MsgBoxDlg/OKBtn");
        Assert.Equal(2, ok);
        Assert.Equal(1, cancel);
    }

    [Fact]
    public void CdKeyBoxHandsOverTheTypedKeyAndPlainBoxesHaveNoInput()
    {
        Scene();
        string key = null;
        MsgBoxMgr.Instance.ShowCDKeyMessage("Key", k => key = k);
        Assert.Null(EngineHost.Type("MsgBoxDlg/KeyInput", "GIFT-1"));
        Click("MsgBoxDlg/OKBtn");
        Assert.Equal("GIFT-1", key);

        MsgBoxMgr.Instance.ShowOKMessage(string.Empty, "plain");
        Assert.DoesNotContain("KeyInput", EngineHost.Dump());
    }

    [Fact]
    public void JumpRouteRunsItsStepsInOrderAndStopsAtALockedFunction()
    {
        Scene();
        var steps = new List<int>();
        // a step may open a screen that registers the next step
        JumpMgr.Instance.Register(9001, () =>
        {
            steps.Add(9001);
            JumpMgr.Instance.Register(9002, () => steps.Add(9002));
        });
        JumpMgr.Instance.Register(9003, () => steps.Add(9003));
        ConfigMgr.Instance.GetSystemUnlockInfos()[9003] = new SystemUnlockInfo { id = 9003, grid_id = -1, desc = "not yet open" };
        try
        {
            // "0" closes the boxes over the main screen
            MsgBoxMgr.Instance.ShowOKMessage(string.Empty, "in the way");
            JumpMgr.Instance.JumpTo("0&9001&9999&9002");
            Assert.Equal(new[] { 9001, 9002 }, steps);
            Assert.DoesNotContain("in the way", EngineHost.Dump());

            steps.Clear();
            JumpMgr.Instance.JumpTo("9001&9003&9002", true);
            Assert.Equal(new[] { 9001 }, steps);
            Assert.Contains("not yet open", EngineHost.Dump());

            JumpMgr.Instance.JumpTo("9003");
            Assert.Equal(new[] { 9001, 9003 }, steps);
        }
        finally
        {
            ConfigMgr.Instance.GetSystemUnlockInfos().Remove(9003);
        }
    }

    [Fact]
    public void TabRedPointShowsWhileATaskCanBeClaimedAndGoesWhenClaimed()
    {
        Scene();
        var rows = ConfigMgr.Instance.GetRedPointInfos();
        var tasks = ConfigMgr.Instance.GetTaskInfos();
        rows[3] = new RedPointInfo { id = 3, prefabs = "MainDlg", position = "Tab3", sub_id = "3051" };
        rows[3051] = new RedPointInfo { id = 3051, prefabs = string.Empty };
        tasks[0] = new TaskInfo { id = 0, task_type = 1 };
        try
        {
            PlayerMgr.Instance.CreatePlayerData(new Dbase
            {
                { "guid", "g1" },
                { "profile", new Dbase { { "age", 10 }, { "task", new int[] { 1 } } } },
                { "growprofile", new Dbase { { "ic", new int[] { 0 } } } },
            });
            RedPointMgr.Instance.Init();
            GameObject main = new GameObject("MainDlg");
            Transform tab = new GameObject("Tab3").transform;
            tab.SetParent(main.transform, false);
            RedPointMgr.Instance.Register("MainDlg", main.transform);

            RedPointMgr.Instance.Perform("MainDlg");
            Assert.True(tab.Find("redpoint").gameObject.activeSelf);

            // the server's push after the reward is taken
            PlayerMgr.Instance.Player.Profile.TaskList = new int[] { 2 };
            Assert.False(tab.Find("redpoint").gameObject.activeSelf);
        }
        finally
        {
            rows.Remove(3);
            rows.Remove(3051);
            tasks.Remove(0);
        }
    }

    [Fact]
    public void RulePagesOpenForTheIdsTheScreensPassAndPrivacyGoesToTheSdk()
    {
        Scene();
        var pages = new Dictionary<int, string>
        {
            { 1, "Tower" }, { 7, "Skill" }, { 8, "RankUp" }, { 9, "TestDesc" }, { 11, "Challenge" },
            { 12, "Trial" }, { 14, "Gongfa" }, { 15, "SkillTree" }, { 16, "AgeTip" },
        };
        RuleDlg rule = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle).GetComponent<RuleDlg>();
        foreach (var page in pages)
        {
            rule.SetData(page.Key);
            string screen = EngineHost.Dump();
            foreach (string name in pages.Values)
            {
                Assert.Equal(name == page.Value, screen.Contains("  " + name + "\n"));
            }
        }

        Click("RuleDlg/PrivacyBtn");
        Assert.Contains("MibelorSdk.Start Privacy", File.ReadAllText(Path.Combine(Application.persistentDataPath, "log.txt")));
        Click("RuleDlg/CloseBtn");
        Assert.DoesNotContain("RuleDlg", EngineHost.Dump());
    }
}
