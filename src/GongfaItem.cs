/*
 * Drives one entry in the martial-art list. SetData stores the id and an upgrade callback, then
 * ShowInfo reads config and player progress. It picks the active panel (floor progress or a full
 * tip) or the inactive panel (can or cannot activate yet), then refreshes the red point. The UI
 * references are looked up in Awake, so SetData must come after it. Clicking either panel opens
 * GongfaDlg with Refresh as its progress callback, so a change made there redraws this entry and
 * reports the id through UpgradeEvent to whoever called SetData.
 */
using System;
using Game.Config;
using DraroTia.Business;
using ProjectS.Game;
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武功项
/// </summary>
public class GongfaItem : MonoBehaviour
{
    private GameObject goActive;
    private Text txtName_Active;
    private GameObject goFullTip;
    private Slider sdProgress;
    private Text txtProgress;
    private GameObject goInactive;
    private Text txtName_Inactive;
    private GameObject goActivateTip;
    private GameObject goInactiveTip;

    public int gfID;
    /// <summary>
    /// Set by SetData and invoked with gfID from Refresh after the detail dialog reports a change;
    /// it may be null, which is why Refresh uses ?.Invoke.
    /// </summary>
    public Action<int> UpgradeEvent;

    private const int ItemID = 3201; // 武功点道具ID

    void Awake()
    {
        var ucp = GetComponent<UICtrlPair>();
        goActive = ucp.GetCtrl("goActive");
        txtName_Active = ucp.GetCtrlComponent<Text>("txtName_Active");
        goFullTip = ucp.GetCtrl("goFullTip");
        sdProgress = ucp.GetCtrlComponent<Slider>("sdProgress");
        txtProgress = ucp.GetCtrlComponent<Text>("txtProgress");
        goInactive = ucp.GetCtrl("goInactive");
        txtName_Inactive = ucp.GetCtrlComponent<Text>("txtName_Inactive");
        goActivateTip = ucp.GetCtrl("goActivateTip");
        goInactiveTip = ucp.GetCtrl("goInactiveTip");

        // Both panels share one handler; ShowInfo keeps exactly one of them active, so only the
        // visible one can be clicked.
        goActive.GetComponent<Button>().onClick.AddListener(OnItemClick);
        goInactive.GetComponent<Button>().onClick.AddListener(OnItemClick);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(int gongfaID, Action<int> OnUpgrade)
    {
        gfID = gongfaID;
        UpgradeEvent = OnUpgrade;
        ShowInfo();
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void RefreshState()
    {
        ShowInfo();
    }

    private void ShowInfo()
    {
        var gongfaInfo = Game.Config.ConfigMgr.Instance.GetGongfaInfo(gfID);
        var progress = PlayerMgr.Instance.Player.GrowProfile.GetGongfaProgress(gfID);
        txtName_Active.text = gongfaInfo.name;
        txtName_Inactive.text = gongfaInfo.name;
        if (bnCommonHelper.IsGongfaActive(progress))
        {
            goActive.SetActive(true);
            goInactive.SetActive(false);

            // 进度
            if (ConfigHelper.IsGongfaFull(gfID, progress))
            {
                goFullTip.SetActive(true);
                sdProgress.gameObject.SetActive(false);
                txtProgress.gameObject.SetActive(false);
            }
            else
            {
                goFullTip.SetActive(false);
                sdProgress.gameObject.SetActive(true);
                txtProgress.gameObject.SetActive(true);
                var maxfloor = ConfigHelper.GetTotalFloorCnt(gfID);
                var nextPoint = bnCommonHelper.GetNextGongfaPoint(gongfaInfo.grade, progress);
                var nextinfo = Game.Config.ConfigMgr.Instance.GetGongfaEffectInfo(nextPoint);
                var curfloor = nextinfo.floor;
                // Multiplying by 1f makes the division floating point: at floor 3 of 9 the slider
                // is about 0.33 and the text reads 3/9, whereas integer division would give 0.
                sdProgress.value = curfloor * 1f / maxfloor;
                txtProgress.text = string.Format("{0}/{1}", curfloor, maxfloor);
            }
        }
        else
        {
            goActive.SetActive(false);
            goInactive.SetActive(true);
            var canactive = bnCommonHelper.IsCondGpActive(PlayerMgr.Instance.Player, gongfaInfo.condition);
            if (canactive)
            {
                // Reached only when the activation condition passes; the cost of the next point
                // then decides. A key point (key_point 1) compares item_num with how many of item
                // 3201 the player holds. Any other point compares gongfa_point with the player's
                // GongfaPoint.
                var nextPoint = bnCommonHelper.GetNextGongfaPoint(gongfaInfo.grade, progress);
                var nextinfo = Game.Config.ConfigMgr.Instance.GetGongfaEffectInfo(nextPoint);
                if (nextinfo.key_point == 1)
                    canactive = nextinfo.item_num <= bnCommonHelper.GetStuffCount(PlayerMgr.Instance.Player, ItemID, false);
                else
                    canactive = nextinfo.gongfa_point <= PlayerMgr.Instance.Player.GrowProfile.GongfaPoint;
            }
            // The activate tip and the locked tip are always set to opposite states.
            goActivateTip.SetActive(canactive);
            goInactiveTip.SetActive(!canactive);
        }

        RefreshRedPoint();
    }

    /// <summary>
    /// 更新红点
    /// </summary>
    public void RefreshRedPoint()
    {
        // The red-point query is keyed by this entry's id under the Gongfa red-point type, and its
        // result shows or hides the marker on this item's own transform.
        var db = new Dbase();
        db.Add("gfid", gfID);
        var performed = RedPointMgr.Instance.Perform((int)ERedPointType.Gongfa, db);
        if (performed)
        {
            RedPointHelper.Instance.ShowRedPoint(transform);
        }
        else
        {
            RedPointHelper.Instance.HideRedPoint(transform);
        }
    }

    private void OnItemClick()
    {
        var gd = DlgMgr.Instance.ShowDlg("GongfaDlg", DlgGroup.Middle);
        if (gd != null)
        {
            var gdlg = gd.GetComponent<GongfaDlg>();
            gdlg.SetData(gfID);
            // Assigned with = rather than added, so opening the dialog again replaces the handler
            // instead of stacking one per click.
            gdlg.OnProgressChanged = Refresh;
        }
    }

    /// <summary>
    /// Redraws first so this entry is current before the listener reacts; the list dialog then
    /// reveals the next grade and refreshes the locked entries.
    /// </summary>
    private void Refresh()
    {
        ShowInfo();
        UpgradeEvent?.Invoke(gfID);
    }
}
