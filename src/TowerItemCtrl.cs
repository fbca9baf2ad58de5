/*
 * Renders one tower floor and starts its battle. SetData marks the floor passed, locked or current
 * against the caller's next floor, lists enemy NPCs only on the current floor, and caches the
 * floor's rewards for the bonus dialog. OnBattle checks a daily clear limit, runs the battle
 * locally with the player's hero against the floor's NPCs, adds stage and id fields to the report,
 * and hands the result to the battle dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TowerItemCtrl : MonoBehaviour
{
    Transform trans;
    GameObject passOb;
    GameObject lockOb;
    GameObject fightOb;
    GameObject BattleBtnOb;
    Text stageTxt;

    GameObject npcPrefab;
    Transform npcContent;
    Game.Config.StageInfo stageInfo;
    int cid;

    /// <summary>
    /// Replaced on each SetData; the bonus button shows whatever list is stored at click time.
    /// </summary>
    List<Swift.Lib.Dbase> bonusLst = new List<Swift.Lib.Dbase>();
    private void Awake()
    {
        trans = GetComponent<Transform>();
        var uiCtrlPair = GetComponent<UICtrlPair>();
        passOb = uiCtrlPair.GetCtrl("Pass");
        lockOb = uiCtrlPair.GetCtrl("Lock");
        fightOb = uiCtrlPair.GetCtrl("Fight");
        BattleBtnOb = uiCtrlPair.GetCtrl("BattleBtn");
        stageTxt = uiCtrlPair.GetCtrlComponent<Text>("StageTxt");
        npcContent = uiCtrlPair.GetCtrlComponent<Transform>("NpcLst");
        uiCtrlPair.GetCtrlComponent<Button>("BonusBtn").onClick.AddListener(() =>
        {
            if (stageInfo != null)
            {
                GameObject bonusDlg = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle, null);
                var bonusCtrl = bonusDlg.GetComponent<BonusDlg>();
                bonusCtrl.SetData(bonusLst, string.Empty, false);
            }
        });
        uiCtrlPair.GetCtrlComponent<Button>("BattleBtn").onClick.AddListener(OnBattle);

        // The NPC prefab is loaded once here and reused by every SetData call.
        npcPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/HeroItem");
    }

    public Transform Trans
    {
        get { return trans; }
    }

    public void SetData(Game.Config.StageInfo stageInfo, int nextTower, int cid)
    {
        this.stageInfo = stageInfo;
        this.cid = cid;
        // A null stage stores null, so both buttons ignore clicks, but the current visuals stay.
        if (stageInfo == null)
        {
            return;
        }
        var self = PlayerMgr.Instance.Player;
        passOb.SetActive(stageInfo.id < nextTower);
        lockOb.SetActive(stageInfo.id > nextTower);
        fightOb.SetActive(stageInfo.id == nextTower);
        // The battle button's scale tween is re-enabled on every refresh.
        BattleBtnOb.GetComponent<TweenScale>().enabled = true;
        stageTxt.text = stageInfo.process_desc;

        // Enemies from a previous floor are always cleared, and only the current floor gets new
        // ones.
        GameObjectUtil.ClearChildren(npcContent);

        if (stageInfo.id == nextTower)
        {
            for (int i = 0; i < stageInfo.Npcs.Count; i++)
            {
                var item = GameObjectUtil.CreateItem(npcPrefab, npcContent);
                var itemCtrl = item.GetComponent<HeroItemCtrl>();
                // Each stage NPC id is shown as a template hero item with no click callback.
                itemCtrl.SetNpc_Tmp(stageInfo.Npcs[i], null);
            }
        }

        bonusLst = DraroTia.Business.bnRewardHelper.GetRewards(stageInfo.reward_id);
    }

    void OnBattle()
    {
        var self = PlayerMgr.Instance.Player;
        if (self == null || stageInfo == null)
        {
            return;
        }

        // When the statistic with key "103" is 50 or more, a message is shown and no battle
        // starts.
        if (PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("103") >= 50)
        {
            Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TOWERITEMCTRL_117", "差不多可以了，年轻人要讲武德！") + "\n"+LanguageMgr.Instance.GetText("TOWERITEMCTRL_117_1", "（每日最多通关50层，早上8点重置）"));
            return;
        }

        var teams = new List<string>();
        // The player side is a single hero token from HeroMgr; the enemies are the stage's NPC ids
        // as strings.
        teams.Add(self.HeroMgr.GetHeroToken());
        var enemies = new List<string>();
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            enemies.Add(stageInfo.Npcs[i].ToString());
        }
        // The battle runs to completion on the client before any dialog opens, and its report is
        // what gets passed on.
        var battle = DraroTia.Battle.BattleMgr.NewBattle(PlayerMgr.Instance.Player, teams, enemies, true, true);
        battle.RunBattle();
        var postData = battle.report.GetData();
        postData.Add("stageId", stageInfo.id);
        postData.Add("stageType", stageInfo.type);
        // type is always 2 from this control, and cid is the value stored by the last SetData.
        postData.Add("type", 2);
        postData.Add("cid", cid);

        GameObject dlg = DlgMgr.Instance.ShowDlg("BattleDlg", DlgGroup.Middle, null);
        var ctrl = dlg.GetComponent<BattleDlg>();
        ctrl.SetData(postData);
    }

}
