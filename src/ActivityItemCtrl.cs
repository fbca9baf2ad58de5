/*
 * Drives one activity-points panel that can show either the daily or the weekly track, reusing the
 * same slider, label, icon, button and reward container for both. Awake resolves the widgets and
 * subscribes to two player statistics, and each listener rebuilds the panel in its own mode. A
 * rebuild destroys and re-creates one ActivityRewardItem per threshold from the matching reward
 * table. Item clicks either preview rewards or claim them through a locked RPC, after which the
 * panel is rebuilt so every item state is recomputed.
 */
using Game;
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Newtonsoft.Json;
using System.Collections.Generic;
using Swift;
using Swift.Lib;
using Swift.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivityItemCtrl : MonoBehaviour
{
    Slider sldActivity;
    GameObject goRewardItem;
    Transform tfContainer;
    Text txtActivity;
    Image imgActivity;
    Button btnActivity;
    /// <summary>
    /// Mirrors the children created under tfContainer by the last rebuild; it is cleared together
    /// with them so it never holds destroyed items.
    /// </summary>
    List<ActivityRewardItem> lstItem;

    void Awake()
    {
        UICtrlPair rCtrlPair = GetComponent<UICtrlPair>();
        sldActivity = rCtrlPair.GetCtrlComponent<Slider>("sldActivity");
        tfContainer = rCtrlPair.GetCtrlComponent<Transform>("tfContainer");
        goRewardItem = rCtrlPair.GetCtrl("goRewardItem");
        txtActivity = rCtrlPair.GetCtrlComponent<Text>("txtActivity");
        imgActivity = rCtrlPair.GetCtrlComponent<Image>("imgActivity");
        btnActivity = rCtrlPair.GetCtrlComponent<Button>("btnActivity");
        lstItem = new List<ActivityRewardItem>();

        // OnDestroy removes these with the same keys and handlers; changing one side without the
        // other leaves a stale callback on the player profile.
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("32", OnActChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("201", OnActWeeklyChanged);
    }

    void OnDestroy()
    {
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("32", OnActChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("201", OnActWeeklyChanged);
    }

    private void OnActChanged(object arg1, object arg2)
    {
        SetData();
    }
    private void OnActWeeklyChanged(object arg1, object arg2)
    {
        SetData_WeeklyTask();
    }

    /// <summary>
    /// Shows the daily track: the slider and label take the raw daily activity value, and one item
    /// is created per threshold in ActivityReward.lst in list order, which ActivityRewardItem also
    /// uses to find each threshold's claimed bit.
    /// </summary>
    public void SetData()
    {
        int act = PlayerMgr.Instance.Player.StatisticProfile.Activity_Daily;
        sldActivity.value = act;
        txtActivity.text = act.ToString();
        imgActivity.sprite = IconMgr.GetBonus("35");
        // Cleared first because SetData runs again on every change and claim; without it each
        // rebuild would stack another ShowTip handler, and after a weekly rebuild the weekly tip
        // would stay attached.
        btnActivity.onClick.RemoveAllListeners();
        btnActivity.onClick.AddListener(ShowTip);

        GameObjectUtil.ClearChildren(tfContainer);
        lstItem.Clear();
        foreach (var para in ActivityReward.lst)
        {
            ActivityRewardItem item = GameObjectUtil.CreateItem(goRewardItem, tfContainer).GetComponent<ActivityRewardItem>();
            lstItem.Add(item);
            item.SetData(para, OnItemClick);
        }
        // Only the daily rebuild asks the red-point system to re-evaluate the TaskDlg key.
        RedPointMgr.Instance.Perform("TaskDlg");
    }
    /// <summary>
    /// Weekly counterpart of SetData, reading Activity_Weekly and ActivityReward_Weekly and wiring
    /// the weekly tip and click handler onto the same shared widgets.
    /// </summary>
    public void SetData_WeeklyTask()
    {
        int act = PlayerMgr.Instance.Player.StatisticProfile.Activity_Weekly;
        sldActivity.value = act;
        txtActivity.text = act.ToString();
        imgActivity.sprite = IconMgr.GetBonus("36");
        btnActivity.onClick.RemoveAllListeners();
        btnActivity.onClick.AddListener(ShowTip_Weekly);

        GameObjectUtil.ClearChildren(tfContainer);
        lstItem.Clear();
        foreach (var para in ActivityReward_Weekly.lst)
        {
            ActivityRewardItem item = GameObjectUtil.CreateItem(goRewardItem, tfContainer).GetComponent<ActivityRewardItem>();
            lstItem.Add(item);
            item.SetData_Weekly(para, OnItemClick_Weekly);
        }
    }


    /// <summary>
    /// States come from ActivityRewardItem: 0 and 2 open a read-only BonusDlg preview of the
    /// configured rewards, 1 requests the claim, and -1 matches neither branch, so nothing happens.
    /// </summary>
    void OnItemClick(ActivityRewardItem item)
    {
        // Thresholds without a reward entry are ignored, which also keeps the dictionary lookups
        // below from throwing.
        if (!ActivityReward.dic.ContainsKey(item.para))
        {
            return;
        }
        if (item.state == 0 || item.state == 2)
        {
            List<Dbase> rewards = bnRewardHelper.GetRewards(ActivityReward.dic[item.para]);
            DlgMgr.Instance.ShowDlg("BonusDlg").GetComponent<BonusDlg>().SetData(rewards, "", false);
            return;
        }
        else if (item.state == 1)
        {
            Dbase dbase = new Dbase();
            dbase.Add("para", item.para);
            // Only the threshold value is sent; on failure the server's description is shown and
            // the panel is left unchanged.
            GameSession.Instance.SendAsyn_Lock((int)RpcFuncs.RecevieActivityReward, dbase, (res) =>
            {
                if (!RpcResponseUtil.IsSuccessAll(res))
                {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }
                List<Dbase> rewards = res.QueryDbaseList("bonusLst");
                // An empty bonus list shows no tip, but the panel is still rebuilt.
                if (rewards.Count > 0)
                {
                    MsgBoxMgr.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(rewards));
                }
                SetData();
            });
        }
    }
    /// <summary>
    /// Same flow as OnItemClick against the weekly tables and the weekly claim RPC, rebuilding in
    /// weekly mode afterwards.
    /// </summary>
    void OnItemClick_Weekly(ActivityRewardItem item)
    {
        if (!ActivityReward_Weekly.dic.ContainsKey(item.para))
        {
            return;
        }
        if (item.state == 0 || item.state == 2)
        {
            List<Dbase> rewards = bnRewardHelper.GetRewards(ActivityReward_Weekly.dic[item.para]);
            DlgMgr.Instance.ShowDlg("BonusDlg").GetComponent<BonusDlg>().SetData(rewards, "", false);
            return;
        }
        else if (item.state == 1)
        {
            Dbase dbase = new Dbase();
            dbase.Add("para", item.para);
            GameSession.Instance.SendAsyn_Lock((int)RpcFuncs.RecevieActivityWeeklyReward, dbase, (res) =>
            {
                if (!RpcResponseUtil.IsSuccessAll(res))
                {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }
                List<Dbase> rewards = res.QueryDbaseList("bonusLst");
                if (rewards.Count > 0)
                {
                    MsgBoxMgr.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(rewards));
                }
                SetData_WeeklyTask();
            });
        }
    }
    /// <summary>
    /// Does nothing when no loot type entry exists; otherwise the tip is anchored to btnActivity,
    /// with the localized label prefixed to the description.
    /// </summary>
    void ShowTip()
    {
        LootTypeInfo rLootTypeInfo = ConfigMgr.Instance.GetLootTypeInfo(35);
        if (rLootTypeInfo == null)
        {
            return;
        }
        GameObject rTip = DlgMgr.Instance.ShowDlg("TipDlg");
        rTip.GetComponent<TipDlg>().SetData(rLootTypeInfo.name, LanguageMgr.Instance.GetText("BONUSCTRL_114", "描述：") + rLootTypeInfo.desc, btnActivity.transform, 2);
    }
    void ShowTip_Weekly()
    {
        LootTypeInfo rLootTypeInfo = ConfigMgr.Instance.GetLootTypeInfo(36);
        if (rLootTypeInfo == null)
        {
            return;
        }
        GameObject rTip = DlgMgr.Instance.ShowDlg("TipDlg");
        rTip.GetComponent<TipDlg>().SetData(rLootTypeInfo.name, LanguageMgr.Instance.GetText("BONUSCTRL_114", "描述：") + rLootTypeInfo.desc, btnActivity.transform, 2);
    }
}
