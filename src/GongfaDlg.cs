/*
 * Shows one gongfa, selected by SetData, and drives its activation and upgrades. ShowInfo redraws
 * everything from the player's current point in GongfaList. That covers the name and score, the
 * key point list, either the activation conditions or the current floor's nodes, the material
 * needed for the next point, and which action button is shown, and then the red point for this id
 * is refreshed. All three action buttons send the same request; on success the dialog redraws,
 * raises OnProgressChanged, and opens GongfaUpgradeTipDlg if the newly reached point is a key
 * point.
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

public class GongfaDlg : MonoBehaviour {
    Text txtName;
    Text txtScore;
    Transform tfKeyList;
    GameObject goKeyItem;
    GameObject goCondition;
    Transform tfConditonList;
    GameObject goConditionItem;
    GameObject goProgress;
    Transform tfNodes;
    List<GongfaNodeItem> NodeList;
    Text txtProgress;
    GameObject goRequire;
    Image imgMaterial;
    Image imgFrame;
    Text txtCount;
    Button btnActivate;
    Button btnUpgrade;
    Button btnBreakout;
    Button btnReturn;
    Button btnBack;

    /// <summary>
    /// Id of the gongfa being shown. It is set only by SetData and is read by every Show method and
    /// by the upgrade request.
    /// </summary>
    int gfid;
    /// <summary>
    /// Item id used when the next point is a key point; the item's icon, owned count and detail
    /// dialog all come from it.
    /// </summary>
    const int ItemID = 3201;

    /// <summary>
    /// Raised after each successful upgrade response, once the dialog has redrawn.
    /// </summary>
    public Action OnProgressChanged;

    // material shown in the requirement slot: 1 item, 0 gongfa point
    int CurMaterial;

    private void Awake() {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        txtName = ctrlPair.GetCtrlComponent<Text>("txtName");
        txtScore = ctrlPair.GetCtrlComponent<Text>("txtScore");
        tfKeyList = ctrlPair.GetCtrlComponent<Transform>("tfKeyList");
        goKeyItem = ctrlPair.GetCtrl("goKeyItem");
        goCondition = ctrlPair.GetCtrl("goCondition");
        tfConditonList = ctrlPair.GetCtrlComponent<Transform>("tfConditonList");
        goConditionItem = ctrlPair.GetCtrl("goConditionItem");
        goProgress = ctrlPair.GetCtrl("goProgress");
        tfNodes = ctrlPair.GetCtrlComponent<Transform>("tfNodes");
        txtProgress = ctrlPair.GetCtrlComponent<Text>("txtProgress");
        goRequire = ctrlPair.GetCtrl("goRequire");
        imgMaterial = ctrlPair.GetCtrlComponent<Image>("imgMaterial");
        imgFrame = ctrlPair.GetCtrlComponent<Image>("imgFrame");

        EventTriggerListener.Get(imgFrame.gameObject).onPointerClick.AddListener(OnMatClick);

        txtCount = ctrlPair.GetCtrlComponent<Text>("txtCount");
        btnActivate = ctrlPair.GetCtrlComponent<Button>("btnActivate");
        btnUpgrade = ctrlPair.GetCtrlComponent<Button>("btnUpgrade");
        btnBreakout = ctrlPair.GetCtrlComponent<Button>("btnBreakout");

        // Activate, upgrade and breakout all send the same request. ShowFunc decides which one is
        // visible.
        btnActivate.onClick.AddListener(OnBtnUpgrade);
        btnUpgrade.onClick.AddListener(OnBtnUpgrade);
        btnBreakout.onClick.AddListener(OnBtnUpgrade);

        btnReturn = ctrlPair.GetCtrlComponent<Button>("btnReturn");
        btnReturn.onClick.AddListener(OnBtnReturn);

        btnBack = ctrlPair.GetCtrlComponent<Button>("btnBack");
        btnBack.onClick.AddListener(delegate() {
            this.gameObject.SetActive(false);
        });

        NodeList = new List<GongfaNodeItem>();
        GongfaNodeItem nodeItem = null;
        // Awake needs children named Node1 through Node11 under tfNodes, each carrying a
        // GongfaNodeItem. Each node gets its 1-based Index here.
        for (int i = 1; i <= 11; i++) {
            nodeItem = tfNodes.Find(string.Format("Node{0}", i)).GetComponent<GongfaNodeItem>();
            nodeItem.Index = i;
            NodeList.Add(nodeItem);
        }

        // Registers under the same name that ShowInfo later passes to Perform with the gongfa id.
        RedPointMgr.Instance.Register("GongfaDlg", this.transform);
    }

    void Start() {
    }

    void Update() {
    }

    /// <summary>
    /// Must be called before the dialog shows anything, since every view reads gfid.
    /// </summary>
    public void SetData(int gongfaid) {
        this.gfid = gongfaid;

        this.ShowInfo();
    }

    void ShowInfo() {
        GongfaInfo gongfaInfo = ConfigMgr.Instance.GetGongfaInfo(gfid);

        //title
        txtName.text = gongfaInfo.name;

        //score
        int curGongfa = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());
        // An inactive gongfa shows the inactive text instead of a score.
        if (bnCommonHelper.IsGongfaActive(curGongfa)) {
            txtScore.text = string.Format(LanguageMgr.Instance.GetText("GONGFADLG_111", "心法评分：{0}"), ConfigHelper.GetGongfaScore(gongfaInfo.grade, curGongfa));
        } else {
            txtScore.text = LanguageMgr.Instance.GetText("GONGFADLG_113", "未激活");
        }

        //Key Point
        this.ShowKeyPoint();

        // These two panels toggle on the raw value (below 1 versus 1 or more), while the content
        // filled in below is chosen by IsGongfaActive.
        this.goCondition.SetActive(curGongfa < 1);
        this.goProgress.SetActive(curGongfa >= 1);
        if (bnCommonHelper.IsGongfaActive(curGongfa)) {
            this.ShowNodes();
        } else {
            this.ShowCondition();
        }

        this.ShowMaterial();

        this.ShowFunc();

        Dbase para = new Dbase();
        para.Add("gfid", gfid);
        RedPointMgr.Instance.Perform("GongfaDlg", para);
    }

    //关键点
    void ShowKeyPoint() {
        int curGongfa = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());
        // Maps an effect point id to a key point info id. Each entry becomes one row.
        Dictionary<int, int> dic = ConfigHelper.GetKeyPoint(gfid);

        GongfaEffectInfo gongfaPInfo;
        GongfaKeyPInfo gongfaKeyPointInfo;
        string text = string.Empty;

        GameObjectUtil.ClearChildren(tfKeyList);
        foreach (KeyValuePair<int, int> pair in dic) {
            gongfaPInfo = ConfigMgr.Instance.GetGongfaEffectInfo(pair.Key);
            gongfaKeyPointInfo = ConfigMgr.Instance.GetGongfaKeyPInfo(pair.Value);
            // Floor 0 marks a key point granted on activation; the other rows name their floor.
            if (gongfaPInfo.floor == 0) {
                text = string.Format("【{0}】 {1}", LanguageMgr.Instance.GetText("GONGFADLG_145", "领悟激活"), gongfaKeyPointInfo.effect_desc);
            } else {
                text = string.Format(LanguageMgr.Instance.GetText("GONGFADLG_147", "【{0}层激活】 {1}"), gongfaPInfo.floor, gongfaKeyPointInfo.effect_desc);
            }

            GameObject go = GameObjectUtil.CreateItem(goKeyItem, tfKeyList);
            Text txtprop = go.transform.Find("Prop").GetComponent<Text>();
            txtprop.text = text;

            // Points at or below the current point count as reached and are drawn light green;
            // later points are drawn gray.
            if (pair.Key <= curGongfa) {
                txtprop.color = new Color(206/255f, 251/255f, 222/255f, 255/255f);
            } else {
                txtprop.color = new Color(184/255f, 184/255f, 184/255f, 255/255f);
            }
        }
    }

    //显示激活条件
    void ShowCondition() {
        GongfaInfo gongfaInfo = ConfigMgr.Instance.GetGongfaInfo(gfid);

        GameObjectUtil.ClearChildren(tfConditonList);
        List<CondInfo> conditions = ConfigHelper.GetConditionsInGp(gongfaInfo.condition);

        GameObject go;
        PlayerData data = PlayerMgr.Instance.Player;
        Text desc = null;
        for (int i = 0; i < conditions.Count; i++) {
            go = GameObjectUtil.CreateItem(goConditionItem, tfConditonList);

            desc = go.transform.Find("Desc").GetComponent<Text>();
            desc.text = conditions[i].desc;
            // Condition state 1 means met, shown as white text with the check sign. Any other
            // state shows red text with the sign hidden.
            if (data.GrowProfile.GetCondState(conditions[i].id) == 1) {
                desc.color = Color.white;
                go.transform.Find("Sign").gameObject.SetActive(true);
            } else {
                desc.color = new Color(255/255f, 105/255f, 107/255f, 255/255f);
                go.transform.Find("Sign").gameObject.SetActive(false);
            }
        }
    }

    //显示达成点
    void ShowNodes() {
        GongfaInfo gongfaInfo = ConfigMgr.Instance.GetGongfaInfo(gfid);

        int curGongfa = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());
        int nextGongfa = bnCommonHelper.GetNextGongfaPoint(gongfaInfo.grade, curGongfa);
        GongfaEffectInfo nextGongfaInfo = ConfigMgr.Instance.GetGongfaEffectInfo(nextGongfa);
        // The next point's floor decides which floor is shown. Floor 0, the activation point, is
        // shown as floor 1.
        int showFloor = nextGongfaInfo.floor;
        if (showFloor == 0) {
            showFloor++;
        }

        List<GongfaEffectInfo> tempList = ConfigHelper.GetGongfaPointsOnFloor(gongfaInfo.grade, showFloor);
        // Sorted by id, so the nodes fill in point order.
        tempList.Sort(Sort);

        //active nodes in current floor
        int activenodes = 0;
        // Slots beyond the floor's point count are hidden. A floor with more than 11 points shows
        // only the first 11 nodes, but the total in the text still counts all of them.
        for (int i = 0; i < NodeList.Count; i++) {
            if (i >= tempList.Count) {
                NodeList[i].gameObject.SetActive(false);
                continue;
            }

            NodeList[i].gameObject.SetActive(true);
            NodeList[i].SetData(gfid, tempList[i]);
            // Points with an id below the next point are counted as done. Example: floor points
            // 101 to 105 with next point 103 gives "2/5".
            if (tempList[i].id < nextGongfa) {
                activenodes++;
            }
        }

        // Once the gongfa is full, the progress line shows the completion text in light green
        // instead.
        if (!ConfigHelper.IsGongfaFull(gfid, curGongfa)) {
            txtProgress.text = string.Format(LanguageMgr.Instance.GetText("GONGFADLG_209", "当前：{0}层 {1}/{2}"), showFloor, activenodes, tempList.Count);
            txtProgress.color = Color.white;
        } else {
            txtProgress.text = LanguageMgr.Instance.GetText("GONGFADLG_214", "心法圆满");
            txtProgress.color = new Color(206/255f, 251/255f, 222/255f, 255/255f);
        }
    }

    int Sort(GongfaEffectInfo aInfo, GongfaEffectInfo bInfo) {
        return aInfo.id.CompareTo(bInfo.id);
    }

    // 所需道具
    void ShowMaterial() {
        int curGongfa = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());
        // Nothing is required once the gongfa is full, so the requirement slot is hidden.
        if (ConfigHelper.IsGongfaFull(gfid, curGongfa)) {
            goRequire.SetActive(false);
            return;
        }

        goRequire.SetActive(true);

        GongfaInfo gongfaInfo = ConfigMgr.Instance.GetGongfaInfo(gfid);
        int nextGongfa = curGongfa;
        // When active, the next point is taken as the current id plus one. When inactive, it is
        // the first point on floor 0.
        if (bnCommonHelper.IsGongfaActive(curGongfa)) {
            nextGongfa = curGongfa + 1;
        } else {
            nextGongfa = ConfigHelper.GetFirstPointOnFloor(gongfaInfo.grade, 0);
        }

        GongfaEffectInfo nextGongfaInfo = ConfigMgr.Instance.GetGongfaEffectInfo(nextGongfa);

        int matcount = 0;
        int mattotal = 0;
        // Key points cost the fixed item; other points cost gongfa points from the profile.
        // CurMaterial records which one applies, for OnMatClick.
        if (nextGongfaInfo.key_point == 1) {
            // Item
            CurMaterial = 1;
            
            ItemInfo info = ConfigMgr.Instance.GetItemInfo(ItemID);
            imgMaterial.sprite = IconMgr.GetItem(info.icon.ToString());
            imgFrame.sprite = IconMgr.GetComFrame(info.rank.ToString());

            matcount = bnCommonHelper.GetStuffCount(PlayerMgr.Instance.Player, ItemID, false);
            mattotal = nextGongfaInfo.item_num;
        } else {
            // gongfa point
            CurMaterial = 0;

            imgMaterial.sprite = IconMgr.GetBonus(12.ToString());
            imgFrame.sprite = IconMgr.GetComFrame(3.ToString());

            matcount = PlayerMgr.Instance.Player.GrowProfile.GongfaPoint;
            mattotal = nextGongfaInfo.gongfa_point;
        }

        // The owned count turns red when short. For example, 3 owned of 5 needed shows a red "3 /
        // 5".
        if (matcount < mattotal) {
            txtCount.text = string.Format("<color=red>{0}</color> / {1}", matcount, mattotal);
        } else {
            txtCount.text = string.Format("{0} / {1}", matcount, mattotal);
        }
    }

    //显示功能按钮组
    void ShowFunc() {
        int curGongfa = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());

        //激活
        if (!bnCommonHelper.IsGongfaActive(curGongfa)) {
            // Inactive: only the activate button is shown.
            btnActivate.gameObject.SetActive(true);
            btnUpgrade.gameObject.SetActive(false);
            btnBreakout.gameObject.SetActive(false);
            return;
        }

        //升级，激活，端点，圆满
        if (ConfigHelper.IsGongfaFull(gfid, curGongfa)) {
            // Full: all three buttons are hidden, so no action can be sent.
            btnActivate.gameObject.SetActive(false);
            btnUpgrade.gameObject.SetActive(false);
            btnBreakout.gameObject.SetActive(false);
            return;
        }

        btnActivate.gameObject.SetActive(false);
        GongfaInfo gongfaInfo = ConfigMgr.Instance.GetGongfaInfo(gfid);
        int nextGongfa = bnCommonHelper.GetNextGongfaPoint(gongfaInfo.grade, curGongfa);
        GongfaEffectInfo nextGongfaInfo = ConfigMgr.Instance.GetGongfaEffectInfo(nextGongfa);
        // If no config exists for the next point, the upgrade and breakout buttons keep whatever
        // visibility they had before.
        if (nextGongfaInfo != null) {
            // Breakout shows when the next point is a key point; upgrade shows otherwise.
            btnUpgrade.gameObject.SetActive(nextGongfaInfo.key_point != 1);
            btnBreakout.gameObject.SetActive(nextGongfaInfo.key_point == 1);
        }
    }

    void OnBtnUpgrade() {
        Dbase para = new Dbase();
        para.Add("gfid", gfid);

        GameSession.Instance.SendAsyn(3930, para, OnUpgradeCallback);
    }

    void OnUpgradeCallback(Dbase db) {
        if (RpcResponseUtil.IsSuccessAll(db)) {
            // ShowInfo re-reads GongfaList, so the display follows the profile as it stands when
            // this callback runs.
            this.ShowInfo();

            if (OnProgressChanged != null) {
                OnProgressChanged();
            }

            // Read again after the redraw, so the tip uses the point just reached.
            int curGongfa = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());
            GongfaEffectInfo info = ConfigMgr.Instance.GetGongfaEffectInfo(curGongfa);
            if (info.key_point == 1) {
                GameObject go = DlgMgr.Instance.ShowDlg("GongfaUpgradeTipDlg", DlgGroup.Middle);
                if (go != null) {
                    GongfaUpgradeTipDlg dlg = go.GetComponent<GongfaUpgradeTipDlg>();
                    dlg.SetData(gfid, curGongfa, true);
                }
            }
        } else {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(db));
        }
    }

    void OnMatClick(PointerEventData data) {
        // Material type 1 opens the item detail for ItemID. Otherwise the loot type 12 description
        // opens as a tip anchored to the frame, and nothing opens if that loot type has no config.
        if (CurMaterial == 1) {
            GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgItemInfo", DlgGroup.Middle);
            DlgItemInfo dlg = go.GetComponent<DlgItemInfo>();
            if (dlg != null) {
                dlg.SetData_Info(ItemID, string.Empty);
            }
        } else {
            LootTypeInfo info = ConfigMgr.Instance.GetLootTypeInfo(12);
            if (info == null) {
                return;
            }

            GameObject go = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
            TipDlg tip = go.GetComponent<TipDlg>();
            tip.SetData(info.name, LanguageMgr.Instance.GetText("GONGFADLG_347", "描述：") + info.desc, imgFrame.transform);
        }
    }

    void OnBtnReturn() {

    }
}
