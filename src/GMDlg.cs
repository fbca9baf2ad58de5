/*
 * Dialog for requesting an item grant by id and count. Typing an id shows the matching item name,
 * colored by its rank when the rank is found. OK sends both numbers with type 1 in request 2002,
 * then shows either the failure description or a success tip.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Config;
using Swift;
using Swift.Lib;
using Swift.Server;

public class GMDlg : MonoBehaviour {
    InputField ifID;
    InputField ifCount;
    Text txtName;
    Button btnCancel;
    Button btnOk;

    private void Awake() {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        ifID = ctrlPair.GetCtrlComponent<InputField>("ifID");
        ifCount = ctrlPair.GetCtrlComponent<InputField>("ifCount");
        txtName = ctrlPair.GetCtrlComponent<Text>("txtName");

        btnCancel = ctrlPair.GetCtrlComponent<Button>("btnCancel");
        btnOk = ctrlPair.GetCtrlComponent<Button>("btnOk");

        btnCancel.onClick.AddListener(delegate() { this.gameObject.SetActive(false); });
        btnOk.onClick.AddListener(OnBtnOk);
        ifID.onValueChanged.AddListener(OnIDChanged);
    }

    void OnIDChanged(string id) {
        // An empty field returns early, leaving the previous name text on screen.
        if (string.IsNullOrEmpty(id)) {
            return;
        }

        int itemId;
        // Text that does not parse as an int is treated the same as an unknown id.
        ItemInfo info = int.TryParse(id, out itemId) ? ConfigMgr.Instance.GetItemInfo(itemId) : null;
        if (info != null) {
            RankInfo rank = ConfigMgr.Instance.GetRankInfo(info.rank);
            if (rank != null) {
                txtName.text = string.Format("<color=#{0}>{1}</color>", rank.color, info.name);
            } else {
                txtName.text = info.name;
            }
        } else {
            txtName.text = "道具不存在";
        }
    }

    void OnBtnOk() {
        Dbase para = new Dbase();
        para.Add("type", 1);
        int id, num;
        // If either field is not a valid int, the method returns without sending anything or
        // showing a message.
        if (!int.TryParse(ifID.text, out id) || !int.TryParse(ifCount.text, out num)) {
            return;
        }
        para.Add("id", id);
        para.Add("num", num);

        GameSession.Instance.SendAsyn(2002, para, delegate(Dbase res) {
            if (!RpcResponseUtil.IsSuccessAll(res)) {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                return;
            }

            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage("作弊成功");
        });
    }
}
