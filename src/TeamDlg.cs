/*
 * Builds the pre-battle lineup screen for one stage. SetData creates one slot per unlocked
 * position, restores the saved lineup from PlayerPrefs, then draws the stage's NPC column and the
 * filterable roster of the player's heroes. The heroSlots and heroCtrls arrays run in parallel, so
 * slot i is always shown by control i with order i + 1. Clicks, drags and drops change the slots
 * through SetHeroSlots, and each change is written back to PlayerPrefs. The battle button runs the
 * fight locally and hands its report to BattleDlg.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Swift;
using UnityEngine;
using UnityEngine.UI;
using DraroTia.Battle;

using Game.Config;
using DraroTia;
using DraroTia.Business;
public class TeamDlg : UnityEngine.MonoBehaviour
{
    private Text stageTxt;
    private Text heroPowerTxt;
    private Text npcPowerTxt;
    private Text slot2Txt;
    private Text slot3Txt;

    private Transform heroContent;
    private Transform npcContent;
    private Transform allContent;
    private GameObject heroPrefab;
    private GameObject batHeroPrefab;
    private Toggle[] campTgs;

    private Hero[] heroSlots;
    private BatHeroItemCtrl[] heroCtrls;
    private int campSign;

    private StageInfo stageInfo;

    /// <summary>
    /// Local positions of the slot controls stacked top to bottom, 181.73 units apart; SetPos
    /// indexes this array by slot, so it caps the lineup at three slots.
    /// </summary>
    private Vector3[] slotPos = new Vector3[]
    {
        new Vector3(0, 0, 0),
        new Vector3(0, -181.73f, 0),
        new Vector3(0, -363.46f, 0),
    };

    private void Awake()
    {
        var ctrlPair = GetComponent<UICtrlPair>();
        stageTxt = ctrlPair.GetCtrlComponent<Text>("StageTxt");
        heroPowerTxt = ctrlPair.GetCtrlComponent<Text>("LeftPower");
        npcPowerTxt = ctrlPair.GetCtrlComponent<Text>("RightPower");
        slot2Txt = ctrlPair.GetCtrlComponent<Text>("Slot2Txt");
        slot3Txt = ctrlPair.GetCtrlComponent<Text>("Slot3Txt");

        heroContent = ctrlPair.GetCtrlComponent<Transform>("Left");
        npcContent = ctrlPair.GetCtrlComponent<Transform>("Right");
        allContent = ctrlPair.GetCtrlComponent<Transform>("AllLst");

        ctrlPair.GetCtrlComponent<Button>("TipBtn").onClick.AddListener(OnTipBtn);
        ctrlPair.GetCtrlComponent<Button>("ResetBtn").onClick.AddListener(OnResetBtn);
        ctrlPair.GetCtrlComponent<Button>("BattleBtn").onClick.AddListener(OnBattleBtn);
        ctrlPair.GetCtrlComponent<Button>("BackBtn").onClick.AddListener(
            () => { gameObject.SetActive(false); });

        // Toggle i filters the roster to camp i, and index 0 shows every camp. Copying i into temp
        // gives each closure its own index instead of the final loop value.
        campTgs = new Toggle[7];
        for (int i = 0; i < campTgs.Length; i++)
        {
            var temp = i;
            campTgs[i] = ctrlPair.GetCtrlComponent<Toggle>(i.ToString());
            campTgs[i].onValueChanged.AddListener((bool isOn) =>
            {
                OnTgValueChanged(isOn, temp);
            });
        }

        heroPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/HeroItem");
        batHeroPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BatHeroItem");
    }

    public void SetData(StageInfo stageInfo)
    {
        this.stageInfo = stageInfo;

        // BuildHeroSlots must come first because it sizes the arrays that Load fills and ShowHero
        // reads.
        BuildHeroSlots();
        Load();

        ShowNpc();
        ShowHero();

        // If this toggle was off, its listener sets campSign to 0 and redraws the roster; if it
        // was already on, Unity fires no event and the filter keeps its last camp.
        campTgs[0].isOn = true;
    }

    # region 上方

    void BuildHeroSlots()
    {
        // The hint labels read entries 1 and 2 of HeroSlotOpen, so that table needs at least three
        // thresholds.
        int mainStageId = PlayerMgr.Instance.Player.Profile.MainStage;

        slot2Txt.text = string.Format(
            LanguageMgr.Instance.GetText("TEAMDLG_86", "完成{0}后解锁\n第2名上阵英雄"), ConfigHelper.GetLevelName(GlobalConst.HeroSlotOpen[1]));
        slot3Txt.text = string.Format(
            LanguageMgr.Instance.GetText("TEAMDLG_87", "完成{0}后解锁\n第3名上阵英雄"), ConfigHelper.GetLevelName(GlobalConst.HeroSlotOpen[2]));
        slot2Txt.gameObject.SetActive(mainStageId < GlobalConst.HeroSlotOpen[1]);
        slot3Txt.gameObject.SetActive(mainStageId < GlobalConst.HeroSlotOpen[2]);

        // Counts the slots whose threshold the main stage has reached. With thresholds {0, 10, 20}
        // and MainStage 15, two slots are built and the third-slot hint stays visible.
        int lockCnt = 0;
        for (int i = 0; i < GlobalConst.HeroSlotOpen.Length; i++)
        {
            if (mainStageId >= GlobalConst.HeroSlotOpen[i])
            {
                lockCnt++;
            }
        }

        heroSlots = new Hero[lockCnt];
        heroCtrls = new BatHeroItemCtrl[lockCnt];

        // Rebuilding clears any earlier slot controls, so calling SetData again starts with empty
        // slots until Load refills them.
        GameObjectUtil.ClearChildren(heroContent);
        for (int i = 0; i < heroCtrls.Length; i++)
        {
            var item = GameObjectUtil.CreateItem(batHeroPrefab, heroContent);
            var ctrl = item.GetComponent<BatHeroItemCtrl>();
            ctrl.SetHero(null, i + 1);
            ctrl.onClick = (Hero token, int id) =>
            {
                DownSelect(token);
            };
            heroCtrls[i] = ctrl;

            var drag = item.AddComponent<DragCtrl>();
            // When a drag ends, every slot control snaps back to its fixed position, whether or
            // not the drop caused a swap.
            drag.onEndDrag = SetPos;
            var drop = item.AddComponent<DropCtrl>();
            drop.onBatHeroDrop = (GameObject target) =>
            {
                var ctrl2 = target.GetComponent<BatHeroItemCtrl>();
                if (null != ctrl2)
                {
                    Swap(ctrl, ctrl2);
                }
            };
        }

        SetPos();
    }

    void ShowHero()
    {
        GameObjectUtil.ClearChildren(allContent);

        // The set may hold null from empty slots; the group loop skips it, and no roster hero can
        // match it.
        var selHeros = new HashSet<Hero>(heroSlots);
        var selGroups = new HashSet<int>();
        foreach (Hero hero in selHeros)
        {
            if (hero != null)
            {
                selGroups.Add(hero.hInfo.group);
            }
        }
        var dt = PlayerMgr.Instance.Player;

        var showList = new List<Hero>();
        foreach (Entity e in dt.HeroMgr.Values)
        {
            var hero = (Hero)e;
            if (hero.IsRole)
            {
                continue;
            }
            if (hero.hInfo == null)
            {
                continue;
            }
            // campSign 0 lets every camp through; any other value keeps only heroes of that camp.
            if (campSign != 0 && hero.hInfo.camp != campSign)
            {
                continue;
            }

            showList.Add(hero);
        }
        showList.Sort(ListSort);

        for (int i = 0; i < showList.Count; i++)
        {
            var hero = showList[i];

            var item = GameObjectUtil.CreateItem(heroPrefab, allContent);
            var ctrl = item.GetComponent<HeroItemCtrl>();
            ctrl.SetData_Ins(hero.Token);
            // A slotted hero is shown green and a click removes it. An unslotted hero whose group
            // is already in the lineup is locked and only shows a tip. Any other hero is added on
            // click.
            if (selHeros.Contains(hero))
            {
                ctrl.SetState(HeroItemState.SelGreen);
                ctrl.OnClickEvent = delegate (string token, int id)
                {
                    DownSelect(token);
                };
            }
            else if (selGroups.Contains(hero.hInfo.group))
            {
                ctrl.SetState(HeroItemState.Locked);
                ctrl.OnClickEvent = delegate (string token, int id)
                {
                    MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TEAMDLG_168", "此类英雄已经上阵"));
                };
            }
            else
            {
                ctrl.SetState(HeroItemState.Normal);
                ctrl.OnClickEvent = delegate (string token, int id)
                {
                    UpSelect(token);
                };
            }
        }

        RefreshPower();
    }

    # endregion

    # region 敌方

    void ShowNpc()
    {
        GameObjectUtil.ClearChildren(npcContent);

        stageTxt.text = stageInfo.process_desc;

        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            var item = GameObjectUtil.CreateItem(batHeroPrefab, npcContent);
            var ctrl = item.GetComponent<BatHeroItemCtrl>();
            ctrl.SetActor(stageInfo.Npcs[i], i + 1, -1, true);
        }
    }
    #endregion

    # region 通用

    int ListSort(Hero a, Hero b)
    {
        // Sorts by level descending, then quality descending, then id ascending. For example, two
        // level-30 heroes of equal quality with ids 7 and 3 come out as 3, then 7.
        int ret = b.Level.CompareTo(a.Level);
        if (ret == 0)
        {
            ret = b.Quality.CompareTo(a.Quality);
            if (ret == 0)
            {
                ret = a.id.CompareTo(b.id);
            }
        }
        return ret;
    }

    void RefreshPower()
    {
        int leftPower = 0;
        for (int i = 0; i < heroSlots.Length; i++)
        {
            if (heroSlots[i] != null)
            {
                leftPower += bnCommonHelper.ForceScoreCalc(heroSlots[i]);
            }
        }

        int rightPower = 0;
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            // NPC ids are resolved through the config, and ids with no NpcInfo add nothing to the
            // enemy total.
            NpcInfo npc = ConfigMgr.Instance.GetNpcInfo(stageInfo.Npcs[i]);
            if (npc != null)
            {
                rightPower += bnCommonHelper.ForceScoreCalc(npc);
            }
        }

        heroPowerTxt.text = leftPower.ToString();
        npcPowerTxt.text = rightPower.ToString();
    }

    void UpSelect(string heroToken)
    {
        var dt = PlayerMgr.Instance.Player;
        var hero = (Hero)dt.HeroMgr.Query(heroToken);
        if (hero != null)
        {
            UpSelect(hero);
        }
    }

    void UpSelect(Hero hero)
    {
        // Fills the first empty slot, so removing the hero in slot 1 of a full lineup lets the
        // next pick land in slot 1.
        for (int i = 0; i < heroSlots.Length; i++)
        {
            if (heroSlots[i] == null)
            {
                SetHeroSlots(i, hero);
                ShowHero();
                Save();
                return;
            }
        }

        MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TEAMDLG_249", "阵型已满"));
    }

    void DownSelect(string heroToken)
    {
        var dt = PlayerMgr.Instance.Player;
        var hero = (Hero)dt.HeroMgr.Query(heroToken);
        if (hero != null)
        {
            DownSelect(hero);
        }
    }

    void DownSelect(Hero hero)
    {
        // Clears only the first slot holding this hero, then redraws the roster and power and
        // saves.
        for (int i = 0; i < heroSlots.Length; i++)
        {
            if (heroSlots[i] == hero)
            {
                SetHeroSlots(i, null);
                ShowHero();
                Save();
                break;
            }
        }
    }

    void Swap(BatHeroItemCtrl selfCtrl, BatHeroItemCtrl targetCtrl)
    {
        var selfHero = selfCtrl.Hero;
        // Order is 1-based, as assigned in SetHeroSlots, so subtracting 1 gives the array index.
        var selfId = selfCtrl.Order - 1;

        var targetHero = targetCtrl.Hero;
        var targetId = targetCtrl.Order - 1;

        // The set of slotted heroes stays the same, so neither the roster states nor the power
        // total change; only the two controls and the saved string are updated.
        SetHeroSlots(selfId, targetHero);
        SetHeroSlots(targetId, selfHero);

        Save();
    }

    void SetPos()
    {
        for (int i = 0; i < heroCtrls.Length; i++)
        {
            if (null != heroCtrls[i])
            {
                heroCtrls[i].transform.localPosition = slotPos[i];
            }
        }
    }

    void SetHeroSlots(int index, Hero hero)
    {
        // Keeps the data array and the slot control in step; every slot change outside Load goes
        // through here.
        heroSlots[index] = hero;
        heroCtrls[index].SetHero(hero, index + 1);
    }

    void OnTgValueChanged(bool isOn, int type)
    {
        // Only the toggle turning on acts, so the off event from the previously selected toggle
        // does not trigger a second redraw.
        if (isOn)
        {
            campSign = type;
            ShowHero();
        }
    }

    void OnTipBtn()
    {
        MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TEAMDLG_318", "阵营克制功能，暂未开放"));
    }

    void OnResetBtn()
    {
        // Each DownSelect redraws and saves on its own, so a full reset does this once per filled
        // slot.
        for (int i = 0; i < heroSlots.Length; i++)
        {
            if (heroSlots[i] != null)
            {
                DownSelect(heroSlots[i]);
            }
        }
    }

    void OnBattleBtn()
    {
        var dt = PlayerMgr.Instance.Player;
        if (dt == null)
        {
            return;
        }

        List<string> hlist = new List<string>();
        // Tokens go in slot order with empty slots skipped, so a lineup of [A, empty, C] is sent
        // as [A, C].
        for (int i = 0; i < heroSlots.Length; i++)
        {
            if (heroSlots[i] != null)
            {
                hlist.Add(heroSlots[i].Token);
            }
        }

        if (hlist.Count == 0)
        {
            MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TEAMDLG_344", "选择上阵英雄"));
            return;
        }

        List<string> elist = new List<string>();
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            elist.Add(stageInfo.Npcs[i].ToString());
        }

        var battle = BattleMgr.NewBattle(PlayerMgr.Instance.Player, hlist, elist, true, true);
        battle.RunBattle();
        // The report gets stage id and type added before BattleDlg receives it, and this dialog is
        // then hidden.
        Swift.Lib.Dbase report = battle.report.GetData();
        report.Add("stageId", stageInfo.id);
        report.Add("stageType", stageInfo.type);

        var go = DlgMgr.Instance.ShowDlg("BattleDlg");
        var dlg = go.GetComponent<BattleDlg>();
        dlg.SetData(report);
        gameObject.SetActive(false);
    }

    void Load()
    {
        // The saved value holds one token per slot, separated by '#'. Extra tokens beyond the slot
        // count are ignored, and missing or empty ones leave a slot empty, as does a token that no
        // longer resolves to a hero.
        string value = PlayerPrefs.GetString("batHero");
        string[] tokenArray = value.Split('#');

        for (int i = 0; i < heroSlots.Length; i++)
        {
            Hero hero = null;
            if (tokenArray.Length > i && tokenArray[i] != string.Empty)
            {
                hero = (Hero)PlayerMgr.Instance.Player.HeroMgr.Query(tokenArray[i]);
            }
            
            heroSlots[i] = hero;
            heroCtrls[i].SetHero(hero, i + 1);
        }
    }

    void Save()
    {
        var sb = new StringBuilder();
        // The key is deleted first and then rewritten in full. For slots [A, null, C] the stored
        // string is A's token, "##", then C's token, which Load splits back into three entries.
        PlayerPrefs.DeleteKey("batHero");
        for (int i = 0; i < heroSlots.Length; i++)
        {
            sb.Append(heroSlots[i] != null ? heroSlots[i].Token : string.Empty);
            if (i < heroSlots.Length - 1)
            {
                sb.Append("#");
            }
        }
        PlayerPrefs.SetString("batHero", sb.ToString());
    }

    # endregion
}
