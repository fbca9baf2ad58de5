/*
 * Shows the player's current target (icon, rank frame, target experience) with the first
 * unreceived expectation and its progress, and handles both kinds of claim. ShowInfo is the single
 * refresh path: Awake wires it to a set of profile and statistic keys and to player-data sync, and
 * each successful RPC calls it again. ShowInfo caches the expectation id in epid before the two
 * display methods run, and OnReceiveBtn acts on that cached id, so the button targets what was
 * last displayed. Registrations made in Awake are undone in OnDestroy.
 */
using Game;
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Newtonsoft.Json;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TargetItemCtrl : MonoBehaviour
{
    Text txtTip;
    Text txtComplete;
    Text txtProgress;
    Text txtTargetExp;
    Image imgTargetIcon;
    Image imgFrame;
    Slider sldProgress;
    Button btnTargetItem;
    Button btnReceive;
    GameObject goCompleteBG;
    GameObject goAnim;
    GameObject goTip;

    /// <summary>
    /// Id of the first unreceived expectation as of the last ShowInfo; 0 until then.
    /// </summary>
    int epid = 0;

    void Awake()
    {
        UICtrlPair rCtrlPair = GetComponent<UICtrlPair>();
        txtTip = rCtrlPair.GetCtrlComponent<Text>("txtTip");
        txtComplete = rCtrlPair.GetCtrlComponent<Text>("txtComplete");
        txtProgress = rCtrlPair.GetCtrlComponent<Text>("txtProgress");
        txtTargetExp = rCtrlPair.GetCtrlComponent<Text>("txtTargetExp");
        imgTargetIcon = rCtrlPair.GetCtrlComponent<Image>("imgTargetIcon");
        imgFrame = rCtrlPair.GetCtrlComponent<Image>("imgFrame");
        sldProgress = rCtrlPair.GetCtrlComponent<Slider>("sldProgress");
        btnReceive = rCtrlPair.GetCtrlComponent<Button>("btnReceive");
        btnTargetItem = rCtrlPair.GetCtrlComponent<Button>("btnTargetItem");
        goCompleteBG = rCtrlPair.GetCtrl("goCompleteBG");
        goAnim = rCtrlPair.GetCtrl("goAnim");
        goTip = rCtrlPair.GetCtrl("goTip");

        btnReceive.onClick.AddListener(OnReceiveBtn);
        btnTargetItem.onClick.AddListener(OnItemClick);
        // Every listed key routes to the same full refresh; watching another key means adding it
        // both here and in OnDestroy.
        PlayerMgr.Instance.Player.GrowProfile.AddListener("eplist", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("45", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("35", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("24", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("21", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("22", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("47", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("48", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.AddListener("bmlvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.AddListener("bglvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.AddListener("bdlvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.AddListener("bgflvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.AddListener("brdlvl", OnExpectChanged);

        EventTriggerListener.Get(goTip).onPointerClick.AddListener((d) =>
        {
            goTip.SetActive(false);
        });

        // The routine is keyed by this instance's id, so several instances can register side by
        // side and each removes only its own entry.
        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, this.GetInstanceID().ToString(), OnSyncPlayerData);

        RedPointMgr.Instance.Register("TargetBrief", transform);
    }

    private void OnDestroy()
    {
        IDirtyObject.UnregisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, this.GetInstanceID().ToString());
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("eplist", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("45", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("35", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("24", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("21", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("22", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("47", OnExpectChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("48", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("bmlvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("bglvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("bdlvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("bgflvl", OnExpectChanged);
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("brdlvl", OnExpectChanged);
    }

    /// <summary>
    /// Refreshes only when the synced object is a Hero; other dirty objects are ignored, and an
    /// exception during the refresh is logged instead of propagating to the sync caller.
    /// </summary>
    void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields)
    {
        if (d == null)
        {
            return;
        }

        try
        {
            var pd = d as DraroTia.Hero;

            if (pd != null)
            {
                ShowInfo();
            }
        }
        catch (Exception ee)
        {
            LogHelper.LogError(ee.Message);
            return;
        }
    }

    public void SetData()
    {
        ShowInfo();
    }

    void OnExpectChanged(object oldVal, object newVal)
    {
        ShowInfo();
    }

    void ShowInfo()
    {
        PlayerData rPlayerData = PlayerMgr.Instance.Player;
        // Must run before ShowTargetBtnInfo, which reads epid to pick the expectation it shows.
        epid = rPlayerData.GrowProfile.GetFirstUnreceivedExpect();
        ShowTargetBtnInfo();
        ShowTargetItemInfo();

        // Both red-point types are re-evaluated on every refresh, whatever triggered it.
        RedPointMgr.Instance.Perform((int)RedPointType.ExpectRew);
        RedPointMgr.Instance.Perform((int)RedPointType.VipBonus);
    }

    /// <summary>
    /// The receive button and expectation panel show only while a target has a nonzero exp
    /// requirement that TargetExp has not yet met; once it is met, the target claim in OnItemClick
    /// takes over.
    /// </summary>
    void ShowTargetBtnInfo()
    {
        PlayerData rPlayerData = PlayerMgr.Instance.Player;
        TargetInfo rTargetInfo = bnCommonHelper.GetPlayerTargetInfo(rPlayerData);
        if (rTargetInfo == null || rTargetInfo.exp == 0)
        {
            btnReceive.gameObject.SetActive(false);
            return;
        }
        if (rPlayerData.Profile.TargetExp >= rTargetInfo.exp)
        {
            btnReceive.gameObject.SetActive(false);
            return;
        }
        btnReceive.gameObject.SetActive(true);

        // A missing expectation config is treated as all expectations done: the progress widgets
        // are hidden and fallback localized text is shown.
        ExpectInfo expectInfo = ConfigMgr.Instance.GetExpectInfo(epid);
        if (expectInfo == null)
        {
            txtComplete.gameObject.SetActive(false);
            sldProgress.gameObject.SetActive(false);
            goCompleteBG.SetActive(false);
            txtTip.text = LanguageMgr.Instance.GetText("TARGETITEMCTRL_76", "目标已全部完成");
            return;
        }
        CondInfo cond = ConfigHelper.GetFirstCondition(expectInfo.conditionfinish);
        txtTip.text = cond.desc;

        // State 1 shows the progress bar and state 2 the completion marker, matching the two
        // branches of OnReceiveBtn; any other state leaves these widgets as the previous refresh
        // set them.
        if (rPlayerData.GrowProfile.GetExpectState(epid) == 1)
        {
            goCompleteBG.SetActive(false);
            txtComplete.gameObject.SetActive(false);
            sldProgress.gameObject.SetActive(true);

            int condType = ConfigHelper.GetConditionType(expectInfo.conditionfinish);
            int targetValue = rPlayerData.StatisticProfile.GetPropValue(condType, expectInfo.conditionfinish);
            // Conditions in CondShowDefine.One show a fixed 0/1. Others take the maximum from the
            // first '#'-separated number of condition_value, defaulting to 1: for "5#2" and a
            // statistic of -3 the label reads 0/5, because Math.Max clamps only the text.
            if (!CondShowDefine.One.Contains(condType))
            {
                List<int> values = ConfigHelper.SplitToIntList(cond.condition_value, '#');
                int maxValue = 1;
                if (values.Count > 0)
                {
                    maxValue = values[0];
                }

                txtProgress.text = string.Format("{0}/{1}", Math.Max(0, targetValue), maxValue);
                // maxValue is set before value so the slider clamps against the new maximum rather
                // than the old one.
                sldProgress.maxValue = maxValue;
                sldProgress.value = targetValue;
            }
            else
            {
                sldProgress.maxValue = 1;
                sldProgress.value = 0;
                txtProgress.text = string.Format("0/1");
            }
        }
        else if (rPlayerData.GrowProfile.GetExpectState(epid) == 2)
        {
            txtComplete.gameObject.SetActive(true);
            goCompleteBG.SetActive(true);
            sldProgress.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves the previous icon and text in place when no target info exists.
    /// </summary>
    void ShowTargetItemInfo()
    {
        PlayerData rPlayerData = PlayerMgr.Instance.Player;
        TargetInfo rTargetInfo = bnCommonHelper.GetPlayerTargetInfo(rPlayerData);
        if (rTargetInfo == null)
        {
            return;
        }

        imgTargetIcon.sprite = IconMgr.GetTarget(rTargetInfo.icon.ToString());
        imgFrame.sprite = IconMgr.GetComFrame(rTargetInfo.rank.ToString());
        // An exp of 0 hides the counter; the animation runs only on an exact match with a positive
        // requirement, e.g. 100/100.
        txtTargetExp.gameObject.SetActive(rTargetInfo.exp != 0);
        txtTargetExp.text = string.Format("{0}/{1}", rPlayerData.Profile.TargetExp, rTargetInfo.exp);
        goAnim.SetActive(rPlayerData.Profile.TargetExp == rTargetInfo.exp && rTargetInfo.exp > 0);
    }

    /// <summary>
    /// There are three outcomes: exp 0 means every target is done, TargetExp at or above exp claims
    /// the target reward, and anything else shows a description tip.
    /// </summary>
    void OnItemClick()
    {
        PlayerData rPlayerData = PlayerMgr.Instance.Player;
        TargetInfo rTargetInfo = bnCommonHelper.GetPlayerTargetInfo(rPlayerData);
        if (rTargetInfo == null)
        {
            return;
        }
        if (rTargetInfo.exp == 0)
        {
            MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TARGETITEMCTRL_203", "你已完成所有的目标任务！"));
            return;
        }
        if (rPlayerData.Profile.TargetExp >= rTargetInfo.exp)
        {
            // Captured before the request because TargetCompleteDlg reads the player's current
            // target itself, so these values are passed as the old icon and frame to set beside
            // the new ones.
            int targetLevel = bnCommonHelper.GetPlayerTargetInfo(PlayerMgr.Instance.Player).icon;
            int targetRank = bnCommonHelper.GetPlayerTargetInfo(PlayerMgr.Instance.Player).rank;
            GameSession.Instance.SendAsyn_Lock((int)RpcFuncs.ReceiveTargetReward, null, (res) =>
            {
                if (RpcResponseUtil.IsSuccessAll(res))
                {
                    GameObject rDlg = DlgMgr.Instance.ShowDlg("TargetCompleteDlg");
                    if (rDlg != null)
                    {
                        List<Dbase> rawRewards = res.QueryList<Dbase>("upReward");
                        rDlg.GetComponent<TargetCompleteDlg>().SetData(rawRewards, targetLevel, targetRank, false);
                    }
                    // The refresh runs even if the dialog could not be opened.
                    ShowInfo();
                    return;
                }
                MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
            });
            return;
        }

        TipDlg rTip = DlgMgr.Instance.ShowDlg("TipDlg").GetComponent<TipDlg>();
        string name = rTargetInfo.name;
        // The target name is inserted into the localized format text.
        string desc = string.Format(LanguageMgr.Instance.GetText("TargetBrief_2", ""), name);
        rTip.SetData(name, desc, btnTargetItem.transform, 1);

    }
    void OnReceiveBtn()
    {
        PlayerData rPlayerData = PlayerMgr.Instance.Player;

        // State 1 opens TargetInfoDlg with OnGoEvent as its navigation callback; state 2 claims
        // the expectation's experience.
        if (rPlayerData.GrowProfile.GetExpectState(epid) == 1)
        {
            goTip.SetActive(false);
            GameObject rTipDlg = DlgMgr.Instance.ShowDlg("TargetInfoDlg");
            if (rTipDlg != null)
            {
                rTipDlg.GetComponent<TargetInfoDlg>().SetData(epid, OnGoEvent);
                return;
            }
        }
        else if (rPlayerData.GrowProfile.GetExpectState(epid) == 2)
        {
            Dbase arg = new Dbase();
            arg.Add("id", epid);
            // The id is copied so the response handler reports the id that was sent, even if a
            // refresh changes epid before the reply arrives.
            int id = epid;
            GameSession.Instance.SendAsyn((int)RpcFuncs.ReceiveExp, arg, (res) =>
            {
                if (RpcResponseUtil.IsSuccessAll(res))
                {
                    ShowRewardTip(id);
                    ShowInfo();
                    return;
                }

                MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
            }, true, 4000, false);
        }
    }
    /// <summary>
    /// Jumps through the route's dialog string unless it equals "0&amp;4", in which case it jumps
    /// to the grid stored on the expectation; a missing expectation or route config does nothing.
    /// </summary>
    void OnGoEvent(int id)
    {
        ExpectInfo cfg = ConfigMgr.Instance.GetExpectInfo(id);
        if (cfg == null)
        {
            return;
        }
        RouteTypeInfo routeInfo = ConfigMgr.Instance.GetRouteTypeInfo(cfg.route_id);
        if (routeInfo == null)
        {
            return;
        }

        if (routeInfo.route_Dlg != "0&4")
        {
            JumpMgr.Instance.JumpTo(routeInfo.route_Dlg, true);

            return;
        }

        JumpMgr.Instance.JumpToGrid(cfg.grid);
    }

    /// <summary>
    /// The tip is built from the expectation's configured reward, not from the server response.
    /// </summary>
    void ShowRewardTip(int expid)
    {
        List<Dbase> rewards = bnRewardHelper.GetRewards(ConfigMgr.Instance.GetExpectInfo(expid).reward);
        MsgBoxMgr.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(rewards));
    }
}
