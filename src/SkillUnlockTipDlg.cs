/*
 * Shows the result popup after a floor is unlocked. SetData rebuilds the floor's skill display
 * through the SkillTreeFloor on the skill list and fills the bonus list with the floor's rewards,
 * and clicking the background image hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Config;
using Swift.Lib;
using DraroTia.Business;

/// <summary>
/// 解锁弹框
/// </summary>
public class SkillUnlockTipDlg : MonoBehaviour {
    Text goTitle;
    Transform skillList;
    Image imgBg;
    Transform tfBonusList;
    GameObject bonusItem;

	// Use this for initialization
	void Awake () {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();

        goTitle = ctrlPair.GetCtrlComponent<Text>("goTitle");
        skillList = ctrlPair.GetCtrlComponent<Transform>("skillList");
        imgBg = ctrlPair.GetCtrlComponent<Image>("imgBg");

        tfBonusList = ctrlPair.GetCtrlComponent<Transform>("bonusList");
        bonusItem = ctrlPair.GetCtrl("bonusItem");

        // The popup is only deactivated, so its lists stay in place until the next SetData call
        // clears them.
        EventTriggerListener.Get(imgBg.gameObject).onPointerClick.AddListener((UnityEngine.EventSystems.PointerEventData d) =>
        {
            this.gameObject.SetActive( false);
        });
    }

    public void SetData(int floorindex)
    {
        GameObjectUtil.ClearChildren(skillList);
        skillList.GetComponent<SkillTreeFloor>().SetData(floorindex);
        LoadBonusList(floorindex);
    }

    void LoadBonusList(int floorindex)
    {
        GameObjectUtil.ClearChildren(tfBonusList);
        SkillTreeFloorInfo info = ConfigMgr.Instance.GetSkillTreeFloorInfo(floorindex);
        // Unlike the unlock dialog, bonus items here are cloned from the popup's own bonusItem
        // control. The list is cleared first, so repeated calls do not pile up rewards.
        System.Collections.Generic.List<Dbase> rewads = bnRewardHelper.GetRewards(info.reward_id);
        foreach (Dbase reward in rewads)
        {
            GameObject go = GameObjectUtil.CreateItem(bonusItem, tfBonusList);
            BonusCtrl ctrl = go.GetComponent<BonusCtrl>();
            ctrl.SetData(reward);
        }
    }
}
