/*
 * Popup detail for one expectation entry: it shows the entry's name and one text row per
 * configured reward, written as the bonus name followed by a green "+count". Clicking the
 * background image hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Config;

public class ExpectTipDlg : MonoBehaviour {
    Text txtName;
    Text txtNewTitle;
    Text txtDoneTitle;
    Transform tfList;
    GameObject goItem;
    Image imgBg;

    private void Awake() {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        txtName = ctrlPair.GetCtrlComponent<Text>("txtName");
        txtNewTitle = ctrlPair.GetCtrlComponent<Text>("txtNewTitle");
        txtDoneTitle = ctrlPair.GetCtrlComponent<Text>("txtDoneTitle");
        tfList = ctrlPair.GetCtrlComponent<Transform>("tfList");
        goItem = ctrlPair.GetCtrl("goItem");

        imgBg = ctrlPair.GetCtrlComponent<Image>("imgBg");
        EventTriggerListener.Get(imgBg.gameObject).onPointerClick.AddListener(delegate(PointerEventData d) { gameObject.SetActive(false); });
    }

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// txtNewTitle is always hidden here. txtDoneTitle shows only when hastitle is true, and
    /// hastitle defaults to false.
    /// </summary>
    public void SetData(int epid, bool hastitle = false) {
        ExpectInfo info = ConfigMgr.Instance.GetExpectInfo(epid);
        txtName.text = info.name;
        txtNewTitle.gameObject.SetActive(false);
        txtDoneTitle.gameObject.SetActive(hastitle);

        // Old reward rows are cleared before rebuilding, so reopening for another id shows only
        // that id's rewards. An empty reward list leaves the list blank.
        GameObjectUtil.ClearChildren(tfList);
        List<RewardInfo> rewards = ConfigHelper.GetRewardList(info.reward);
        if (rewards.Count > 0) {
            RewardInfo reward = null;
            GameObject go;
            for (int i = 0; i < rewards.Count; i++) {
                reward = rewards[i];
                go = GameObjectUtil.CreateItem(goItem, tfList);
                if (go != null) {
                    go.GetComponent<Text>().text = string.Format("{0} <color=green>+{1}</color>", BonusType.GetBonusName(reward.reward_type), reward.reward_count);
                }
            }
        }
    }
}
