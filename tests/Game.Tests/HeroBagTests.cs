using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The hero tab, the bag tab and the equipment screens, logged in through the real
// first scene and the game server stand-in (LoginTests' harness), driven by clicks. The stand-in's
// new player has two 青锋剑 (1001, two compose into 龙泉剑 1002) and three 小礼包 (usable, 100
// silver each) in two stacks in the bag, no money and no skill; the stand-in keeps what each
// request takes from the bag and puts in.
public class HeroBagTests : IDisposable
{
    readonly LoginTests session = new LoginTests();

    public void Dispose()
    {
        session.Dispose();
    }

    static void Click(string path)
    {
        Assert.Null(EngineHost.Click(path));
        EngineHost.Frame(0.03f);
    }

    // A list's entries share their names (DlgMgr names them "Ctrl/StuffItem", which no path can
    // spell): click CHILD in the first shown entry of LIST that shows MARK (or in the first one),
    // as CHILD#N, N counted in screen order.
    static void ClickEntry(string list, string child, string mark = null)
    {
        string error;
        GameObject go = EngineHost.Find(list, out error);
        Assert.True(go != null, error);
        Transform entry = go.transform.Cast<Transform>().First(t => t.gameObject.activeSelf
            && (mark == null || t.Find(mark).gameObject.activeSelf));
        GameObject target = entry.Find(child).gameObject;
        for (int n = 1; ; n++)
        {
            GameObject at = EngineHost.Find(child + "#" + n, out error);
            Assert.True(at != null, error);
            if (at == target)
            {
                Click(child + "#" + n);
                return;
            }
        }
    }

    void OpenTab(int tab)
    {
        session.LogIn("少侠");
        EngineHost.Frame(0.03f);
        Click("MainDlg/Tab" + tab);
    }

    [Fact]
    public void HeroTabShowsTheStatsAndTheirDetails()
    {
        OpenTab(1);
        string screen = EngineHost.Dump();
        Assert.Contains("name \"少侠\"", screen);
        Assert.Contains("heroprop", screen);

        Click("btnInfo");
        Assert.Contains("txtQX \"100\"", EngineHost.Dump());
        Click("AttributeDetails/BackBtn");
        Assert.DoesNotContain("AttributeDetails", EngineHost.Dump());
    }

    [Fact]
    public void CdKeyIsSentAndItsBonusShown()
    {
        OpenTab(1);
        Click("btnCDKey");
        Assert.Null(EngineHost.Type("MsgBoxDlg/KeyInput", "GIFT-1"));
        Click("MsgBoxDlg/OKBtn");

        session.WaitFor(3000, "BonusDlg");
        Assert.Contains("name \"小礼包\"", EngineHost.Dump());
        Click("BonusDlg/BG");
        Click("MainDlg/Tab5");
        Assert.Contains("Text \"3\"", EngineHost.Dump()); // the first stack of 小礼包 holds one more
        Assert.Equal(4, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(3001));
    }

    [Fact]
    public void GmKeyOpensTheGmDialogWhichSendsTheItem()
    {
        OpenTab(1);
        Click("btnCDKey");
        Assert.Null(EngineHost.Type("MsgBoxDlg/KeyInput", "我们的目标是没有蛀牙"));
        Click("MsgBoxDlg/OKBtn");

        Assert.Null(EngineHost.Type("GM/ifID", "9999"));
        Assert.Contains("道具不存在", EngineHost.Dump());
        Assert.Null(EngineHost.Type("GM/ifID", "1001"));
        Assert.Contains("青锋剑", EngineHost.Dump());
        Assert.Null(EngineHost.Type("GM/ifCount", "2"));
        Click("GM/btnOk");

        session.WaitFor(2002, "作弊成功");
        Assert.DoesNotContain((ushort)3000, session.server.Received.ToArray());
        Click("MainDlg/Tab5");
        Assert.Contains("txtCapacity \"6/300\"", EngineHost.Dump());
        Assert.Equal(4, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(1001));
    }

    [Fact]
    public void BagItemIsUsedBatchUsedAndDropped()
    {
        OpenTab(5);
        Click("PackDlg/tgItems");
        ClickEntry("tfContainer", "frame");
        Assert.Contains("desc \"打开可得些许银两\"", EngineHost.Dump());

        // one of the stack of two, then the one left: 100 silver each
        Click("btnuse");
        session.WaitFor(3350, "BonusDlg");
        Assert.Contains("count \"100\"", EngineHost.Dump());
        Click("BonusDlg/BG");
        Click("btnbatchuse");
        session.WaitFor(3351, "BonusDlg");
        Click("BonusDlg/BG");
        Assert.Equal(200, PlayerMgr.Instance.Player.Profile.Money);
        // the first stack is used up: the second one is dropped
        ClickEntry("tfContainer", "frame");
        Click("btndrop");
        LoginTests.RunUntil(() => session.server.Received.ToArray().Contains((ushort)3352) && !EngineHost.Dump().Contains("btndrop"));
        Assert.Equal(2, PlayerMgr.Instance.Player.StuffMgr.Count);
        Assert.Equal(200, PlayerMgr.Instance.Player.Profile.Money);
    }

    void PickEnhanceMaterial()
    {
        Click("MainDlg/Tab5");
        Click("PackDlg/tgEquip");
        ClickEntry("tfContainer", "frame");
        Click("btnupgrade");
        // the other 青锋剑 gives 10 exp: level 1, for 100 silver
        ClickEntry("matlist", "frame");
        Assert.Contains("nowlevel \"强化等级：1\"", EngineHost.Dump());
    }

    [Fact]
    public void EnhanceNeedsAMaterialAndIsRefusedShortOfSilver()
    {
        OpenTab(5);
        Click("PackDlg/tgEquip");
        ClickEntry("tfContainer", "frame");
        Click("btnupgrade");
        // nothing picked: nothing sent
        Click("btnenhance");
        Assert.Contains("请选择强化材料！", EngineHost.Dump());

        ClickEntry("matlist", "frame");
        Assert.Contains("money \"<color=red>100</color>/0\"", EngineHost.Dump());
        Click("btnenhance");
        session.WaitFor(3200, "银两不足");
        Assert.Equal(2, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(1001));
        Assert.All(PlayerMgr.Instance.Player.StuffMgr.GetEquips(), e => Assert.Equal(0, e.Level));

        // the quick pick starts anew: short of silver, it drops the second material picked by hand
        Click("EnhanceDlg/BackBtn");
        LoginTests.Give(1001, 1);
        ClickEntry("tfContainer", "frame");
        Click("btnupgrade");
        GameObject second = EngineHost.Find("matlist", out _).transform.GetChild(1).Find("frame").gameObject;
        int n = 1;
        while (EngineHost.Find("frame#" + n, out _) != second) n++;
        Click("frame#" + n);
        Click("btnquickselect");
        Assert.Contains("money \"0/0\"", EngineHost.Dump());
    }

    [Fact]
    public void EnhanceRaisesTheLevelTakesTheMaterialAndPaysSilver()
    {
        session.LogIn("少侠");
        session.SignIn();
        PickEnhanceMaterial();
        Click("btnenhance");
        session.WaitFor(3200, "money \"0/900\"");
        Assert.Contains("nowlevel \"强化等级：1\"", EngineHost.Dump());
        Assert.Equal(1, PlayerMgr.Instance.Player.StuffMgr.GetEquips().Single().Level);

        // the bag: the material is gone, the piece's row taps as before
        Click("EnhanceDlg/BackBtn");
        Assert.Contains("txtCapacity \"3/300\"", EngineHost.Dump());
        ClickEntry("tfContainer", "frame");
        Assert.Contains("DlgEquipInfo", EngineHost.Dump());
    }

    [Fact]
    public void EquipmentIsRankedUpWithTheMaterialPicked()
    {
        OpenTab(5);
        Click("PackDlg/tgEquip");
        ClickEntry("tfContainer", "frame");
        Click("btncompose");

        // the other 青锋剑 is the material the rank-up needs
        ClickEntry("tfAllContent", "btnFrame", "goGreenArrow");
        Click("btnCompose");
        session.WaitFor(3203, "txtNewRank \"<color=#5FD35F>良品</color>\"");
        Click("ItemRankUpSucDlg/BG");
        Assert.Equal(0, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(1001));
        Assert.Equal(1, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(1002));
        Click("ItemRankUpDlg/btnBack");
        Assert.Contains("txtCapacity \"3/300\"", EngineHost.Dump());
    }

    [Fact]
    public void BatchComposeTurnsEachPairIntoTheNextRank()
    {
        OpenTab(5);
        Click("PackDlg/tgEquip");
        ClickEntry("tfContainer", "frame");
        Click("btncompose");

        // no kind chosen: nothing to compose
        Click("ItemRankUpDlg/btnBatchCompose");
        Click("btnGet");
        Assert.Contains("当前没有装备可以合成！", EngineHost.Dump());
        Click("tg0");
        Click("btnGet");
        // closed before the answer, the dialog still shows what was composed
        Click("ItemRankUpQuickDlg/btnBack");
        session.WaitFor(3202, "龙泉剑</color>+1");
        Assert.Equal(0, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(1001));
        Assert.Equal(1, PlayerMgr.Instance.Player.StuffMgr.GetStuffTotalCount(1002));
    }

    [Fact]
    public void TrialSkillSlotOpensTheSkillPicker()
    {
        session.LogIn("少侠");
        EngineHost.Frame(0.03f);
        // the map's cells are clones of one item: tap 林间 (a trial) as the pointer would
        Text cell = EngineHost.Find("MapDlg", out _).GetComponentsInChildren<Text>().Single(t => t.name == "txtName" && t.text == "林间");
        cell.GetComponentInParent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        EngineHost.Frame(0.03f);

        Click("Skill/s1/btn");
        Assert.Contains("txtemptyhint \"没有武功可用\"", EngineHost.Dump());
        Click("btnclose");
        Assert.DoesNotContain("DlgSelectSkill", EngineHost.Dump());
    }
}
