/*
 * Lists the player's expectation entries that are in progress or ready to claim, and handles
 * claiming them. SetData rebuilds the list from the profile's ExpectList. It orders the entries
 * with Sort and creates one ExpectItem per entry, each wired back to OnReceive. A claim stores the
 * id in curepid and sends a request. On success the list is rebuilt and the reward tip for that id
 * is shown; on failure the response description is shown instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Config;
using DraroTia;
using DraroTia.Business;
using Swift;
using Swift.Lib;
using Swift.Server;

public class ExpectDlg : MonoBehaviour {
    Transform tfList;
    GameObject goItem;
    Button btnClose;
    Text txtFinalExpect;
    List<ExpectItem> lstItems;

    /// <summary>
    /// Id of the entry last sent for claiming. OnReceive sets it, and OnReceiveCallback reads it
    /// after the reply to pick which rewards to show.
    /// </summary>
    int curepid;

    private void Awake() {
        lstItems = new List<ExpectItem>();

        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        tfList = ctrlPair.GetCtrlComponent<Transform>("tfList");
        goItem = ctrlPair.GetCtrl("goItem");
        txtFinalExpect = ctrlPair.GetCtrlComponent<Text>("txtExpect");

        btnClose = ctrlPair.GetCtrlComponent<Button>("btnClose");
        btnClose.onClick.AddListener(delegate() { gameObject.SetActive(false); });
    }

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Both the child objects and lstItems are cleared first, so repeated calls, such as the one
    /// after a claim, do not stack duplicate rows.
    /// </summary>
    public void SetData() {
        GameObjectUtil.ClearChildren(tfList);
        lstItems.Clear();

        Dbase extdata = PlayerMgr.Instance.Player.GrowProfile.ExpectList;

        List<KeyValuePair<ExpectInfo, int>> templist = new List<KeyValuePair<ExpectInfo, int>>();

        int expid;
        int state;
        Dbase db;
        foreach (KeyValuePair<string, object> pair in extdata) {
            db = (Dbase)pair.Value;
            state = db.QueryInt("s");
            // Only states 1 and 2 are listed, and entries in any other state are skipped. The
            // dictionary key is the entry id as a string, so it is parsed back to int.
            if (state == 1 || state == 2) {
                expid = int.Parse(pair.Key);
                templist.Add(new KeyValuePair<ExpectInfo, int>(ConfigMgr.Instance.GetExpectInfo(expid), state));
            }
        }

        templist.Sort(Sort);
        for (int i = 0; i < templist.Count; i++) {
            AddItem(templist[i].Key.id);
        }

        SetFinalExpect();
    }

    /// <summary>
    /// Orders by state descending, then config sort ascending, then id ascending. Example: (state
    /// 2, sort 5) comes before (state 1, sort 1), and of two state-1 entries with sort 3 and sort
    /// 1, the one with sort 1 comes first.
    /// </summary>
    int Sort(KeyValuePair<ExpectInfo, int> aInfo, KeyValuePair<ExpectInfo, int> bInfo) {
        int aState = aInfo.Value;
        int bState = bInfo.Value;

        int result = bState.CompareTo(aState);
        if (result == 0) {
            result = aInfo.Key.sort.CompareTo(bInfo.Key.sort);
            if (result == 0) {
                result = aInfo.Key.id.CompareTo(bInfo.Key.id);
            }
        }

        return result;
    }

    void AddItem(int epid) {
        GameObject go = GameObjectUtil.CreateItem(goItem, tfList);
        if (go != null) {
            ExpectItem item = go.GetComponent<ExpectItem>();
            item.SetData(epid, OnReceive);
            lstItems.Add(item);
        }
    }

    void SetFinalExpect() {
        // The answer at index 0 picks the goal text. Any value other than 0, 1 or 2 falls to the
        // default text.
        int choice = PlayerMgr.Instance.Player.GrowProfile.GetChoiceAnswer(0);

        switch (choice) {
        case 0:
            txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_99", "成为号令天下的武林至尊");
            break;
        case 1:
            txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_102", "成为江湖传说的绝顶高手");
            break;
        case 2:
            txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_105", "成为普通低调的隐世大神");
            break;
        default:
            txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_108", "我把你说啥给忘了-_-!");
            break;
        }
    }

    void OnReceive(ExpectItem item) {
        curepid = item.expectID;

        Dbase para = new Dbase();
        para.Add("id", curepid);

        GameSession.Instance.SendAsyn(3920, para, OnReceiveCallback);
    }

    void OnReceiveCallback(Dbase db) {
        if (RpcResponseUtil.IsSuccessAll(db)) {
            // SetData re-reads the profile, so the claimed row drops out or changes according to
            // the profile state at this point.
            SetData();

            ShowRewardTip(curepid);
        } else {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(db));
        }
    }

    void ShowRewardTip(int expid) {
        ExpectInfo expInfo = ConfigMgr.Instance.GetExpectInfo(expid);
        List<Dbase> rewards = bnRewardHelper.GetRewards(expInfo.reward);

        SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(rewards));
    }
}
