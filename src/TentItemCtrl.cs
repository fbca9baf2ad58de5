/*
 * Drives one tent row. SetData stores the category and ShowInfo draws name, icons, level,
 * per-minute output, and either the upgrade cost or the level-cap tip. Active decides whether the
 * row shows its details or only an unlock tip. ShowInfo caches isActive and isLvlLimit, and
 * OnBtnUpgrade reads them. That handler checks the cap and cost, sends request 3507 with the
 * category, and redraws the row from the reply.
 */
using Game;
using Game.Config;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using UnityEngine;
using UnityEngine.UI;

public class TentItemCtrl : MonoBehaviour{

    Text txtLvl;
    Text txtWaitTip;
    Text txtUnlockTip;
    Text txtProductNum;
    Text txtLimitTip;
    Text txtCostNum;
    Text txtName;

    GameObject goProduct, goCost;

    Image imgProductIcon;
    Image imgBuildingIcon;
    Image imgCostIcon;
    Image imgRedPoint;
    Image imgArrow;

    Button btnUpgrade;

    /// <summary>
    /// category is set by SetData, and isActive and isLvlLimit are set by ShowInfo. Until SetData
    /// runs they stay false, so an upgrade press does nothing.
    /// </summary>
    int category;
    bool isActive;
    bool isLvlLimit;

    private void Awake() {
        UICtrlPair uiCtrlPair = this.GetComponent<UICtrlPair>();

        txtLvl = uiCtrlPair.GetCtrlComponent<Text>("txtLvl");
        txtWaitTip = uiCtrlPair.GetCtrlComponent<Text>("txtWaitTip");
        txtUnlockTip = uiCtrlPair.GetCtrlComponent<Text>("txtUnlockTip");
        txtProductNum = uiCtrlPair.GetCtrlComponent<Text>("txtProductNum");
        txtLimitTip = uiCtrlPair.GetCtrlComponent<Text>("txtLimitTip");
        txtCostNum = uiCtrlPair.GetCtrlComponent<Text>("txtCostNum");
        txtName = uiCtrlPair.GetCtrlComponent<Text>("txtName");

        imgBuildingIcon = uiCtrlPair.GetCtrlComponent<Image>("imgBuildingIcon");
        imgProductIcon = uiCtrlPair.GetCtrlComponent<Image>("imgProductIcon");
        imgCostIcon = uiCtrlPair.GetCtrlComponent<Image>("imgCostIcon");
        imgRedPoint = uiCtrlPair.GetCtrlComponent<Image>("imgRedPoint");
        imgArrow = uiCtrlPair.GetCtrlComponent<Image>("imgArrow");

        btnUpgrade = uiCtrlPair.GetCtrlComponent<Button>("btnUpgrade");

        goProduct = uiCtrlPair.GetCtrl("goProduct");
        goCost = uiCtrlPair.GetCtrl("goCost");

        btnUpgrade.onClick.AddListener(OnBtnUpgrade);
    }

    public void SetData(int category) {
        this.category = category;
        ShowInfo(category);
    }

    /// <summary>
    /// Returns early when the config row is missing, when the row is inactive, or when no upgrade
    /// row exists for the current level. In those cases the red point is not refreshed, and any
    /// widgets skipped keep their earlier values.
    /// </summary>
    void ShowInfo(int category) {

        var player = PlayerMgr.Instance.Player;
        TentInfo info = ConfigMgr.Instance.GetTentInfo(category);
        if (info == null) {
            return;
        }

        imgBuildingIcon.sprite = IconMgr.GetBuilding(info.building_icon.ToString());
        imgProductIcon.sprite = IconMgr.GetBonus(info.product_icon.ToString());
        txtName.text = info.name;
        // Widget visibility is set inside Active, so an inactive row shows only name, icons and
        // the unlock tip.
        isActive = Active(info.system_unlock_id);
        if (isActive == false) {
            return;
        }

        int lvl = player.GrowProfile.GetBuildLevel(category);
        int lvlLimit = player.GrowProfile.GetBuildLevelLimit(category);
        
        // True only when the level equals the limit exactly.
        isLvlLimit = lvl == lvlLimit;

        txtLvl.text = string.Format("LV.{0}", lvl);

        // The row for the current level supplies both the shown output and the cost of the next
        // upgrade.
        TentUpgradeInfo nextInfo = ConfigHelper.GetTUInfo(category, lvl);
        if (nextInfo == null) {
            return;
        }

        // 每分钟的产出
        float product = (nextInfo.product_num / 10000f) * 60;
        // At level 0 nothing is produced yet, so the waiting tip replaces the product group.
        if (lvl == 0) {
            txtWaitTip.gameObject.SetActive(true);
            goProduct.SetActive(false);
        } else {
            txtWaitTip.gameObject.SetActive(false);
            string productTxtStr;
            // Gold and Bread share one format string, Money has its own, and all other categories
            // use a third.
            if(category == TentCateDefine.Money) {
                productTxtStr = LanguageMgr.Instance.GetText("TentDlg_9");
            } else if(category == TentCateDefine.Gold || category == TentCateDefine.Bread) {
                productTxtStr = LanguageMgr.Instance.GetText("TentDlg_3");
            } else {
                productTxtStr = LanguageMgr.Instance.GetText("TentDlg_10");
            }
            txtProductNum.text = string.Format(productTxtStr, product);
        }

        // At the cap, the cost group is hidden and the cap tip shows lvlLimit. Otherwise the cost
        // group is shown, with the button label in a different color.
        if (isLvlLimit) {
            goCost.SetActive(false);
            DlgHelper.ChangeColor(btnUpgrade.GetComponentInChildren<Text>(), "FFFFFF");
            txtLimitTip.gameObject.SetActive(true);
            txtLimitTip.text = string.Format(LanguageMgr.Instance.GetText("TentDlg_6"), lvlLimit);
        } else {
            goCost.SetActive(true);
            DlgHelper.ChangeColor(btnUpgrade.GetComponentInChildren<Text>(), "FFF773");
            txtLimitTip.gameObject.SetActive(false);
            txtCostNum.text = nextInfo.require_num.ToString();
            // Check returns null or empty when the player can pay. Any other result is a shortfall
            // message, which turns the cost red.
            string shortfallMsg = CostMgr.Instance.Check(PlayerMgr.Instance.Player, nextInfo.require_type, nextInfo.require_num);
            if (string.IsNullOrEmpty(shortfallMsg)) {
                DlgHelper.ChangeColor(txtCostNum, "ffffff");
            } else {
                DlgHelper.ChangeColor(txtCostNum, "ff696b");
            }
        }

        ShowRedPoint();
    }

    #region 红点

    void ShowRedPoint() {
        Dbase dt = new Dbase();
        // The red-point query for id 601 receives this row's category under the key "ca".
        dt.Add("ca", category);
        imgRedPoint.gameObject.SetActive(RedPointMgr.Instance.Perform(601, dt));
    }

    #endregion

    #region 系统解锁

    /// <summary>
    /// 功能解锁箭头
    /// </summary>
    public void SetFuncArrow(bool active) {
        imgArrow.gameObject.SetActive(active);
    }

    /// <summary>
    /// Every detail widget follows the active flag, while the unlock tip takes the opposite value.
    /// The tip text is set even when the row is active.
    /// </summary>
    bool Active(int dlgID) {
        bool active = FuncActivateMgr.Instance.CheckFuncActive(dlgID, false);
        txtLvl.gameObject.SetActive(active);
        goProduct.SetActive(active);
        goCost.SetActive(active);
        btnUpgrade.gameObject.SetActive(active);
        txtLimitTip.gameObject.SetActive(active);
        txtWaitTip.gameObject.SetActive(active);
        txtUnlockTip.gameObject.SetActive(!active);
        txtUnlockTip.text = SystemUnlockMgr.Instance.GetFuncTip(dlgID);
        return active;
    }

    #endregion

    void OnBtnUpgrade() {

        if (isActive == false) {
            return;
        }

        TentInfo tInfo = ConfigMgr.Instance.GetTentInfo(category);
        // The level is read fresh rather than from ShowInfo, so the cost is checked against the
        // current upgrade row.
        int lvl = PlayerMgr.Instance.Player.GrowProfile.GetBuildLevel(category);
        TentUpgradeInfo nextInfo = ConfigHelper.GetTUInfo(category, lvl);
        if (tInfo == null || nextInfo == null) {
            return;
        }

        // The first press marks the unlock known and hides the arrow, even when the upgrade then
        // stops at the cap or on cost.
        if (!SystemUnlockMgr.Instance.CheckKnown(tInfo.system_unlock_id)) {
            SystemUnlockMgr.Instance.SetKnown(tInfo.system_unlock_id);
            SetFuncArrow(false);
        }

        if (isLvlLimit) {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(tInfo.upgrade_desc);
            return;
        }

        //满足消耗
        string rst = CostMgr.Instance.Check(PlayerMgr.Instance.Player, nextInfo.require_type, nextInfo.require_num);
        // A non-empty result from Check is the shortfall message, which is shown without sending
        // the request.
        if (!string.IsNullOrEmpty(rst)) {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(rst);
            return;
        }

        Dbase dt = new Dbase();
        dt.Add("ca", category);
        // The category goes under "ca", the same key the red-point query uses.
        GameSession.Instance.SendAsyn(
            3507,
            dt,
            delegate (Dbase res) {
                if (!RpcResponseUtil.IsSuccessAll(res)) {
                    SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }

                // The level is read again when the reply arrives, so the message shows the level
                // after the upgrade.
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("TentDlg_8"), tInfo.name, PlayerMgr.Instance.Player.GrowProfile.GetBuildLevel(category)));

                // Redrawing refreshes the level, output, cost colors and red point from the
                // updated profile.
                ShowInfo(category);

            },
            true,
            4000L,
            false
        );
    }
}
