/*
 * Shows the victory screen after a stage. SetData records the stage, type and cid, lists every
 * bonus, opens BonusDlg for any hero rewards and starts an auto-skip through goSkip. When the skip
 * fires, OnNextBtnClick closes SummaryDlg. If the cell entry is not 0, it then runs the next
 * stage's battle locally in OnBattle and opens BattleDlg with the report. OnCountDown rewrites the
 * continue prompt with the remaining time on each tick.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Swift.Lib;
using DraroTia;
using DraroTia.Business;
using DraroTia.Battle;
using Game.Config;
using UnityEngine.EventSystems;

public class WinPanel : MonoBehaviour
{
    private UnityEngine.GameObject bonusPrefab;
    private Transform bonusContent;
    private Button nextBtn;
    private Text txtContinue;

    SkipCtrl goSkip;

    int cType;
    int cid;
    int stage;

    void Awake()
    {
        var ccp = this.GetComponent<UICtrlPair>();

        this.txtContinue = ccp.GetCtrlComponent<Text>("txtcontinue");
        this.bonusContent = ccp.GetCtrlComponent<Transform>("BonusLst");
        this.nextBtn = ccp.GetCtrlComponent<Button>("NextBtn");
        this.nextBtn.onClick.AddListener(this.OnNextBtnClick);
        this.txtContinue.text = string.Format(LanguageMgr.Instance.GetText("WINPANEL_31", "点击屏幕继续"), System.Array.Empty<object>());
        // 点击后跳过
        EventTriggerListener.Get(ccp.GetCtrl("BG")).onPointerClick.AddListener((PointerEventData e) =>
        {
            DlgMgr.Instance.HideDlg("SummaryDlg");
        });

        bonusPrefab = Resources.Load<UnityEngine.GameObject>("Prefabs/Ctrl/BonusItem");

        goSkip = ccp.GetCtrlComponent<SkipCtrl>("goSkip");
    }

    public void SetData(Dbase wpDb, List<Dbase> bonusLst)
    {
        // cType and cid are later copied into the next battle's report in OnBattle.
        this.stage = wpDb.QueryInt("stage");
        this.cType = wpDb.QueryInt("type");
        this.cid = wpDb.QueryInt("cid");

        this.txtContinue.text = string.Format(LanguageMgr.Instance.GetText("WINPANEL_78", "点击屏幕继续"), System.Array.Empty<object>());
        var play = PlayerMgr.Instance.Player;

        // The button stays hidden, so the next stage starts through the auto-skip.
        this.nextBtn.gameObject.SetActive(false);

        List<Dbase> heroLst = new List<Dbase>();
        // Cleared first so that bonuses from an earlier win do not pile up.
        GameObjectUtil.ClearChildren(this.bonusContent);
        if (bonusLst != null)
        {

            foreach (var b in bonusLst)
            {
                var type = b.QueryInt("type");
                var num = b.QueryInt("num");
                var para = b.QueryInt("para");
                var go = GameObjectUtil.CreateItem(this.bonusPrefab, this.bonusContent);
                var bc = go.GetComponent<BonusCtrl>();
                // Bonus views here get an empty token and the normal state, with no rank
                // highlight.
                bc.SetData(type, num, para, string.Empty, HeroItemState.Normal);
                if(type == BonusType.Hero)
                {
                    heroLst.Add(b);
                }
            }
        }

        // Hero rewards also open the separate BonusDlg.
        if (heroLst.Count > 0)
        {
            var go = DlgMgr.Instance.ShowDlg("BonusDlg");
            var dlg = go.GetComponent<BonusDlg>();
            dlg.SetData(heroLst, string.Empty, false);
        }

        // OnNextBtnClick runs when the skip completes, and OnCountDown receives each remaining
        // time value.
        this.goSkip.SetData_AutoSkip(OnNextBtnClick, OnCountDown, 5);

        
    }

    void OnBattle(StageInfo stageInfo)
    {
        PlayerData play = PlayerMgr.Instance.Player;
        if (play == null)
        {
            return;
        }
        var heroTokens = new List<string>();
        heroTokens.Add(play.HeroMgr.GetHeroToken());
        List<string> monsterIdLst = new List<string>();
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            // Stage NPC ids are passed to the battle as strings.
            monsterIdLst.Add(stageInfo.Npcs[i].ToString());
        }
        // Only the player's single hero token is sent into the battle.
        Battle battle = BattleMgr.NewBattle(PlayerMgr.Instance.Player, heroTokens, monsterIdLst, true, true);
        // The battle is fully resolved here before BattleDlg opens; BattleDlg only receives the
        // report.
        battle.RunBattle();

        var summaryDb = battle.report.GetData();
        summaryDb.Add("stageId", stageInfo.id);
        summaryDb.Add("type", this.cType);
        summaryDb.Add("cid", this.cid);
        var go = DlgMgr.Instance.ShowDlg("BattleDlg");
        var dlg = go.GetComponent<BattleDlg>();
        dlg.SetData(summaryDb);

    }
    void OnNextBtnClick()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        DlgMgr.Instance.HideDlg("SummaryDlg");


        // A value of 0 for this cid in Cells ends the flow right after SummaryDlg is closed.
        if (player.Profile.Cells.QueryInt(cid.ToString()) == 0) {
            return;
        }
        StageInfo si = bnCommonHelper.GetNextStageInfoInCell(player, cid);
        // If the cell has no next stage, nothing further happens.
        if (si != null)
        {
            OnBattle(si);
        }
    }

    void OnCountDown(int time)
    {
        // The two localized parts are joined by a newline before formatting, so {0} in the second
        // part receives the remaining time.
        txtContinue.text = string.Format(LanguageMgr.Instance.GetText("WINPANEL_201", "点击屏幕继续") + "\n" + LanguageMgr.Instance.GetText("WINPANEL_201_1", "（ <color=#FFF773FF><size=40>{0}</size></color> 秒后进入下一关 ）"), time.ToString());
    }
}
