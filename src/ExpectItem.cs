/*
 * One row of the expectation list. SetData stores the id and the claim callback, then shows the
 * config name and, depending on the entry's state "s", either progress text with remaining time
 * (state 1) or the claim button (state 2). Clicking the claim button hands this row to the stored
 * callback. Clicking the row itself opens ExpectTipDlg for the same id.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Config;
using DraroTia;
using DraroTia.Business;
using Swift;
using Swift.Lib;
using Swift.Server;

public class ExpectItem : MonoBehaviour {
    Text txtName;
    Text txtDesc;
    Button btnReceive;
    GameObject goTime;
    Text txtTime;

    public int expectID;

    Action<ExpectItem> OnReceiveEvent;

    private void Awake() {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        txtName = ctrlPair.GetCtrlComponent<Text>("txtName");
        txtDesc = ctrlPair.GetCtrlComponent<Text>("txtDesc");
        btnReceive = ctrlPair.GetCtrlComponent<Button>("btnReceive");
        goTime = ctrlPair.GetCtrl("goTime");
        txtTime = ctrlPair.GetCtrlComponent<Text>("txtTime");

        btnReceive.onClick.AddListener(OnBtnReceive);
        // The row root must carry its own Button. Its click opens the detail tip, while btnReceive
        // handles claiming.
        gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void Start() {

    }

    void Update() {

    }

    public void SetData(int epid, Action<ExpectItem> OnReceive) {
        expectID = epid;
        OnReceiveEvent = OnReceive;

        ExpectInfo expInfo = ConfigMgr.Instance.GetExpectInfo(epid);

        txtName.text = expInfo.name;
        
        Dbase db = PlayerMgr.Instance.Player.GrowProfile.ExpectList.QueryDbase(epid.ToString());
        int state = db.QueryInt("s");
        
        goTime.SetActive(state == 1);
        btnReceive.gameObject.SetActive(state == 2);
        txtDesc.gameObject.SetActive(state == 1);
        if (state == 1) {
            int cond = ConfigHelper.GetConditionType(expInfo.conditionfinish);
            int currentValue = PlayerMgr.Instance.Player.GrowProfile.GetPropValue(cond, expInfo.conditionfinish);

            // The current progress value is wrapped in a red color tag and substituted for {0} in
            // the config description.
            txtDesc.text = string.Format(expInfo.desc, string.Format("<color=red>{0}</color>", currentValue));

            if (expInfo.time == 0) {
                //永久
                txtTime.text = "∞";
            } else {
                // The config time is multiplied by 1000 before the stored "t" is added, matching
                // the millisecond thresholds in ShowTime. For example, time 3600 adds 3,600,000.
                long endtime = expInfo.time * 1000 + db.QueryLong("t");
                long lefttime = endtime - TimeUtil.GetTime();

                ShowTime(lefttime);
            }
        }
    }

    /// <summary>
    /// At least one day shows rounded whole days, so 30 hours (1.25 days) shows 1. At least one
    /// minute shows hours and minutes, computed from the value in seconds. Anything less, including
    /// negative values, shows the expiring text.
    /// </summary>
    void ShowTime(long lefttime) {
        if (lefttime >= 86400000L) {
            int day = (int)Math.Round(lefttime * 1.0 / 86400000L);
            txtTime.text = string.Format("{0}天", day);
        } else if (lefttime >= 60000L) {
            txtTime.text = DlgHelper.GetTimeDescHM(lefttime / 1000);
        } else {
            txtTime.text = LanguageMgr.Instance.GetText("EXPECTITEM_84", "即将过期");
        }
    }

    void OnBtnReceive() {
        if (OnReceiveEvent == null) {
            return;
        }

        OnReceiveEvent(this);
    }

    void OnClick() {
        GameObject go = DlgMgr.Instance.ShowDlg("ExpectTipDlg", DlgGroup.Middle);
        if (go != null) {
            ExpectTipDlg dlg = go.GetComponent<ExpectTipDlg>();

            dlg.SetData(expectID);
        }
    }
}
