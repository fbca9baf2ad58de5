/*
 * Builds the tent screen, which has one TentItemCtrl row per tent category, ordered by the config
 * sort value. It also wires the claim button that opens AFKDlg. Awake creates the rows, registers
 * unlock callbacks and the jump handler, and subscribes to dialog state 6. While the dialog is
 * selected, changes to the five building-level keys on the player's GrowProfile re-run the
 * red-point check. SetData pushes each category into its row.
 */
using Game;
using Game.Config;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TentDlg : MonoBehaviour{

    private Button btnGet;
    private GameObject goItem;
    private Transform tfContent;

    /// <summary>
    /// Keyed by tent category id from TentCateDefine.allLst and filled once in Awake. The unlock
    /// handlers index it with TentCateDefine constants, and a missing key there throws before the
    /// ?. is reached.
    /// </summary>
    private Dictionary<int, TentItemCtrl> dicTentItem;

    private void Awake() {
        UICtrlPair uiCtrlPair = this.GetComponent<UICtrlPair>();

        btnGet = uiCtrlPair.GetCtrlComponent<Button>("btnGet");
        tfContent = uiCtrlPair.GetCtrlComponent<Transform>("tfContent");
        goItem = uiCtrlPair.GetCtrl("goItem");

        btnGet.onClick.AddListener(OnBtnGet);

        GameObjectUtil.ClearChildren(tfContent);

        dicTentItem = new Dictionary<int, TentItemCtrl>();

        // Sorting a copy leaves the shared static allLst in its declared order.
        List<int> sortLst = new List<int>(TentCateDefine.allLst);
        sortLst.Sort(Sort);

        foreach (var category in sortLst) {
            GameObject go = GameObjectUtil.CreateItem(goItem, tfContent);
            TentItemCtrl ctrl = go.GetComponent<TentItemCtrl>();
            // Add throws on a duplicate category, so each id in allLst must be unique.
            dicTentItem.Add(category, ctrl);
        }

        // The unlock callbacks registered here read dicTentItem, so this call comes after the
        // dictionary is filled.
        SetFuncActive();

        JumpRegister();

        // 红点
        ShowRedPoint();
        DlgStateMgr.Instance.AddListener(0, 6, OnTentSelected);
        // 注册红点组件
        RedPointMgr.Instance.Register("TentDlg", this.transform);
    }

    /// <summary>
    /// Comparator ascending by TentInfo.sort. For example, sort values 3 and 1 give a positive
    /// result, so y goes first. A missing config row throws instead of sorting. List.Sort is not
    /// stable, so equal sort values may come out in any order.
    /// </summary>
    private int Sort(int x, int y) {
        TentInfo xt = ConfigMgr.Instance.GetTentInfo(x);
        TentInfo yt = ConfigMgr.Instance.GetTentInfo(y);
        if(xt == null || yt == null) {
            throw new Exception("tent id is wrong");
        }
        return xt.sort.CompareTo(yt.sort);
    }

    // 设置界面数据
    public void SetData() {
        // Each row receives its own category key and draws itself from config and player data.
        foreach (var item in dicTentItem) {
            item.Value.SetData(item.Key);
        }
    }

    #region 红点
    void ShowRedPoint() {
        RedPointMgr.Instance.Perform(6, null);
    }

    #endregion

    #region 界面跳转注册

    void JumpRegister() {
        JumpMgr.Instance.Register(GlobalConst.JumpToOfflineWork, delegate () {
            OnBtnGet();
        });
    }

    #endregion

    #region 系统解锁

    private void SetFuncActive() {
        // The claim button starts locked, and only OnAFKUnlock unlocks it.
        DlgHelper.LockBtn(btnGet);

        //AFK收益
        SystemUnlockMgr.Instance.RegisterFunc((int)eArtifactLevelMarkType.OfflineWork, OnAFKUnlock);
        //全维仙铺
        SystemUnlockMgr.Instance.RegisterFunc(601, OnMoneyTentUnlock);
        //一诺千元
        SystemUnlockMgr.Instance.RegisterFunc(602, OnGoldTentUnlock);
        //坊市灵气
        SystemUnlockMgr.Instance.RegisterFunc(603, OnDisbandTentUnlock);
        //同舟竞渡
        SystemUnlockMgr.Instance.RegisterFunc(604, OnGfpTentUnlock);
        //多宝阁
        SystemUnlockMgr.Instance.RegisterFunc(605, OnBreadUnlock);
    }
    void OnAFKUnlock() {
        DlgHelper.UnlockBtn(btnGet);
        RedPointMgr.Instance.Perform(6, null);
    }

    void OnMoneyTentUnlock() {
        // The arrow stays visible until the unlock id is marked known. TentItemCtrl marks it on
        // the first upgrade press and hides the arrow then.
        bool visible = !SystemUnlockMgr.Instance.CheckKnown(601);
        dicTentItem[TentCateDefine.Money]?.SetFuncArrow(visible);
    }

    void OnGoldTentUnlock() {
        bool visible = !SystemUnlockMgr.Instance.CheckKnown(602);
        dicTentItem[TentCateDefine.Gold]?.SetFuncArrow(visible);
    }

    void OnDisbandTentUnlock() {
        bool visible = !SystemUnlockMgr.Instance.CheckKnown(603);
        dicTentItem[TentCateDefine.Disband]?.SetFuncArrow(visible);
    }

    void OnGfpTentUnlock() {
        bool visible = !SystemUnlockMgr.Instance.CheckKnown(604);
        dicTentItem[TentCateDefine.GfPoint]?.SetFuncArrow(visible);
    }

    void OnBreadUnlock() {
        bool visible = !SystemUnlockMgr.Instance.CheckKnown(605);
        dicTentItem[TentCateDefine.Bread]?.SetFuncArrow(visible);
    }

    #endregion

    #region 玩家更新监听

    /// <summary>
    /// When isOn is true, the handler subscribes to the five level keys. When it is false, it
    /// removes the same keys, so the two lists must stay identical or a listener is left behind.
    /// </summary>
    void OnTentSelected(bool isOn) {
        var player = PlayerMgr.Instance.Player;

        if (isOn) {
            player.GrowProfile.AddListener("bmlvl", OnLevelChanged);
            player.GrowProfile.AddListener("bglvl", OnLevelChanged);
            player.GrowProfile.AddListener("bdlvl", OnLevelChanged);
            player.GrowProfile.AddListener("bgflvl", OnLevelChanged);
            player.GrowProfile.AddListener("brdlvl", OnLevelChanged);
        } else {
            player.GrowProfile.RemoveListener("bmlvl", OnLevelChanged);
            player.GrowProfile.RemoveListener("bglvl", OnLevelChanged);
            player.GrowProfile.RemoveListener("bdlvl", OnLevelChanged);
            player.GrowProfile.RemoveListener("bgflvl", OnLevelChanged);
            player.GrowProfile.RemoveListener("brdlvl", OnLevelChanged);
        }
    }

    /// <summary>
    /// The checks run in order: the function must be active (the true argument is passed through to
    /// the check), then the unlock is marked known and its arrow shown once, then a full bag stops
    /// the claim. Only after all three does AFKDlg open.
    /// </summary>
    void OnBtnGet() {
        if (!FuncActivateMgr.Instance.CheckFuncActive((int)eArtifactLevelMarkType.OfflineWork, true)) {
            return;
        }

        if (!SystemUnlockMgr.Instance.CheckKnown((int)eArtifactLevelMarkType.OfflineWork)) {
            SystemUnlockMgr.Instance.SetKnown((int)eArtifactLevelMarkType.OfflineWork);
            SystemUnlockMgr.Instance.ShowFuncArrow((int)eArtifactLevelMarkType.OfflineWork);
        }

        if (PlayerMgr.Instance.Player.StuffMgr.IsFull()) {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("MAPDLG_443", "背包容量已达上限，无法领取!"));
            return;
        }

        GameObject go = DlgMgr.Instance.ShowDlg("AFKDlg", DlgGroup.Middle, null);
        AFKDlg ctrl = go.GetComponent<AFKDlg>();
        // SetData runs only when the opened dialog carries an AFKDlg component.
        if (ctrl != null) {
            ctrl.SetData();
        }
    }

    /// <summary>
    /// The old and new values are ignored, so any change to a watched level re-evaluates the red
    /// point.
    /// </summary>
    void OnLevelChanged(object oldval, object newval) {
        ShowRedPoint();
    }
    #endregion
}
