/*
 * Two Unity UI behaviours for combining stacked items. ItemComposeDlg fills a list with one
 * ComposeItemCtrl row for each item in the compose group of the chosen item. Each row shows the
 * item's name and stat bonuses, how many it owns against the cost per compose, and a slider for
 * how many to make. Pressing a row's button hands the item id and the total units to consume back
 * to the dialog, which sends request 3201. On success the dialog shows any bonuses, rebuilds every
 * row from fresh counts, and then calls its own callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the compose list. Awake resolves its widgets, so SetData must come after Awake and
/// binds the item id and the callback that receives (item id, units to consume).
/// </summary>
public class ComposeItemCtrl: MonoBehaviour {
        GameObject goPropItem;
        GameObject goMaxTip;
        GameObject goComposeInfo;
        StuffItemCtrl equipCtrl;
        Transform tfPropLst;
        Text txtName;
        Text txtNumInfo;
        Text txtNumTarget;
        Slider sldNum;
        Button btnCompose;

        int eid;
        /// <summary>
        /// Units consumed per compose, taken from the config's cost_num; SetData divides by it and
        /// OnBtnComposeDown multiplies by it.
        /// </summary>
        int costCount;

        System.Action<int, int> ComposeEvent;

        void Awake() {
                var uiCtrlPair = GetComponent<UICtrlPair>();
                goPropItem = uiCtrlPair.GetCtrl("goPropItem");
                goMaxTip = uiCtrlPair.GetCtrl("goMaxTip");
                goComposeInfo = uiCtrlPair.GetCtrl("goComposeInfo");
                equipCtrl = uiCtrlPair.GetCtrlComponent<StuffItemCtrl>("goEquip");
                tfPropLst = uiCtrlPair.GetCtrlComponent<Transform>("tfPropLst");
                txtName = uiCtrlPair.GetCtrlComponent<Text>("txtName");
                txtNumInfo = uiCtrlPair.GetCtrlComponent<Text>("txtNumInfo");
                txtNumTarget = uiCtrlPair.GetCtrlComponent<Text>("txtNumTarget");
                sldNum = uiCtrlPair.GetCtrlComponent<Slider>("sldNum");
                btnCompose = uiCtrlPair.GetCtrlComponent<Button>("btnCompose");

                // The slider listener also fires when SetData assigns the slider's value, not only
                // when the player drags it.
                sldNum.onValueChanged.AddListener(OnSidValueChanged);
                btnCompose.onClick.AddListener(OnBtnComposeDown);
        }

        public void SetData(int eid, System.Action<int, int> ComposeEvent) {
                this.eid = eid;
                this.ComposeEvent = ComposeEvent;
                var itemInfo = Game.Config.ConfigMgr.Instance.GetItemInfo(eid);
                var rankInfo = Game.Config.ConfigMgr.Instance.GetRankInfo(itemInfo.rank);
                var composeInfo = Game.Config.ConfigMgr.Instance.GetItemComposeInfo(eid);

                // The owned count is the player's unused stock of this item, and it drives both
                // the ratio label and the composable maximum.
                var numSelf = DraroTia.Business.bnCommonHelper.GetUnusedStuffCount(
                        PlayerMgr.Instance.Player, eid);

                equipCtrl.SetData_Tmp(eid, numSelf, null, false);
                txtName.text = string.Format(
                        "<color=#{0}>{1}·{2}</color>", 
                        rankInfo.color, 
                        itemInfo.name, 
                        rankInfo.name);

                LoadEquipProp();
                // A reward_item of zero means this item composes into nothing, so the max tip
                // replaces the compose info.
                goComposeInfo.SetActive(composeInfo.reward_item != 0);
                goMaxTip.SetActive(composeInfo.reward_item == 0);
                costCount = composeInfo.cost_num;
                txtNumInfo.text = string.Format("{0}/{1}", numSelf, costCount);

                // Integer division floors the count: with 7 owned and a cost of 3, numTarget is 2
                // and one unit is left over.
                int numTarget = numSelf / costCount;
                txtNumTarget.text = numTarget.ToString();
                // With nothing composable the button is disabled and its label turns white;
                // otherwise it is enabled and the label turns yellow.
                if (numTarget == 0) {
                        btnCompose.interactable = false;
                        ChangeColor(btnCompose.GetComponentInChildren<Text>(), "#FFFFFF");
                } else {
                        btnCompose.interactable = true;
                        ChangeColor(btnCompose.GetComponentInChildren<Text>(), "#FFF773");
                }

                // Setting maxValue before value keeps the slider from clamping the new value to
                // the old maximum.
                sldNum.maxValue = numTarget;
                sldNum.value = numTarget;
        }

        void LoadEquipProp() {
                // The property list is emptied first, so a repeated SetData does not stack rows
                // from the earlier item.
                GameObjectUtil.ClearChildren(tfPropLst);
                var equipPropInfo = Game.Config.ConfigMgr.Instance.GetEquipPropInfo(eid);
                if (equipPropInfo == null) {
                        return;
                }

                // Stars is fixed at zero, so every AddEPropItem call below takes the plain
                // branches and shows no enhancement suffix.
                int stars = 0;
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_147", "气血加成"),
                        equipPropInfo.add_hp, stars, false);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_148", "攻击加成"),
                        equipPropInfo.add_attack, stars, false);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_149", "防御加成"),
                        equipPropInfo.add_defend, stars, false);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_150", "兵器加成"),
                        equipPropInfo.add_agi, stars, false);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_151", "外功加成"),
                        equipPropInfo.add_str, stars, false);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_152", "内功加成"),
                        equipPropInfo.add_mag, stars, false);

                // The percent entries pass ratio true, and AddEPropItem reads their values as
                // hundredths of a percent.
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_153", "气血加成"),
                        equipPropInfo.add_hp_percent, stars, true);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_154", "攻击加成"),
                        equipPropInfo.add_attack_percent, stars, true);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_155", "防御加成"),
                        equipPropInfo.add_defend_percent, stars, true);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_156", "兵器加成"),
                        equipPropInfo.add_agi_percent, stars, true);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_157", "外功加成"),
                        equipPropInfo.add_str_percent, stars, true);
                AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_158", "内功加成"),
                        equipPropInfo.add_mag_percent, stars, true);
        }

        /// <summary>
        /// Adds one text row for a stat. Zero-valued stats produce no row at all.
        /// </summary>
        void AddEPropItem(string title, int val, int stars, bool ratio) {
                //部位不加成此属性
                if (val == 0) {
                        return;
                }

                string strShow = string.Empty;
                // The enhancement ratio is only used when stars is nonzero.
                float aper = Game.Config.ConfigHelper.GetEquipEnhanceRatio(eid, stars);
                if (ratio) {
                        if (stars == 0) {
                                // A stored 1250 displays as 12.50%.
                                strShow = string.Format("{0}：{1:F2}%", title, val/100.0f);
                        } else {
                                // The bonus is val * aper / 100, rounded. With val 1000 and aper
                                // 20 that gives 200, shown as + 2.00%.
                                int valStars = (int)System.Math.Round(val * aper/100.0f);
                                strShow = string.Format("{0}：{1:F2}% <color=#cefbde>+ {2:F2}%</color>",
                                                        title, val/100.0f, valStars/100.0f);
                        }
                } else {
                        if (stars == 0) {
                                strShow = string.Format("{0}：{1}", title, val);
                        } else {
                                int valStars = (int)System.Math.Round(val * aper/100.0f);
                                strShow = string.Format("{0}：{1} <color=#cefbde>+ {2}</color>",
                                                         title, val, valStars);
                        }
                }

                var goProp = GameObjectUtil.CreateItem(goPropItem, tfPropLst);
                goProp.GetComponent<Text>().text = strShow;
        }

        void OnSidValueChanged(float value) {
                // When anything is composable, the slider cannot go below 1. When the maximum is
                // 0, the value stays at 0.
                if (sldNum.maxValue > 0 && value < 1) {
                        sldNum.value = 1;
                }
                // The label mirrors the slider's value, and OnBtnComposeDown parses it back as the
                // chosen count.
                txtNumTarget.text = sldNum.value.ToString();
        }

        void OnBtnComposeDown() {
                // The units sent are the chosen count times the per-compose cost. For example, 2
                // composes at a cost of 3 send 6.
                int costNum = int.Parse(txtNumTarget.text) * costCount;
                if (ComposeEvent == null) {
                        return;
                } else {
                        ComposeEvent(eid, costNum);
                }
        }

        void ChangeColor(Graphic obj, string strCol) {
            Color color = new Color();
            if (ColorUtility.TryParseHtmlString(strCol, out color)) {
                obj.color = color;
            }
        }
}

/// <summary>
/// Dialog that lists every item in one compose group and performs the server request for any row.
/// </summary>
public class ItemComposeDlg: MonoBehaviour
{
        Button btnBack;
        Transform tfItemLst;
        GameObject goComposeItem;

        System.Action ComposeEvent;

        /// <summary>
        /// Holds -1 until SetData supplies the item whose group is listed.
        /// </summary>
        int eid = -1;

	void Awake() {
                var uiCtrlPair = GetComponent<UICtrlPair>();
                btnBack = uiCtrlPair.GetCtrlComponent<Button>("btnBack");
                tfItemLst = uiCtrlPair.GetCtrlComponent<Transform>("tfItemLst");
                goComposeItem = uiCtrlPair.GetCtrl("goComposeItem");

                // Back only deactivates the dialog, so the same instance can be shown again
                // through SetData.
                btnBack.onClick.AddListener(() => {
                        gameObject.SetActive(false);
                });
	}

        public void SetData(int equipID, System.Action ComposeCallback) {
                ComposeEvent = ComposeCallback;
                eid = equipID;
                LoadItemLst();
        }

        void LoadItemLst() {
                GameObjectUtil.ClearChildren(tfItemLst);
                // When the item has no compose entry, the list stays empty.
                var composeInfo = Game.Config.ConfigMgr.Instance.GetItemComposeInfo(eid);
                if (composeInfo == null) {
                        return;
                }

                // Every member of the item's compose group gets its own row, not just the item
                // that opened the dialog.
                var itemLst = Game.Config.ConfigHelper.GetComposeGroup(composeInfo.group);
                foreach (var each in itemLst) {
                        var goItem = GameObjectUtil.CreateItem(goComposeItem, tfItemLst);
                        // Each row reports its compose requests to OnBtnCompose.
                        goItem.GetComponent<ComposeItemCtrl>().SetData(each, OnBtnCompose);
                }

		// The list is reset to the top and then moved up 265 units per row, bringing the chosen
		// item into view. At index 3 the offset is 795.
		tfItemLst.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		int idx = itemLst.IndexOf(eid);		
		tfItemLst.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 265*idx);
        }

        /// <summary>
        /// Sends the compose request for one row, passing the item id and the total units to
        /// consume.
        /// </summary>
        void OnBtnCompose(int eid, int costNum) {
                var param = new Swift.Lib.Dbase();
                param.Add("id", eid);
                param.Add("num", costNum);
                GameSession.Instance.SendAsyn(3201, param, 
                        (Swift.Lib.Dbase res)=>{
                                // On failure, the server's description is shown as a tip and the
                                // list is not rebuilt.
                                if (!Swift.Server.RpcResponseUtil.IsSuccessAll(res)) {
                                        Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(Swift.Server.RpcResponseUtil.Desc(res));
                                        return;
                                }
                                // The bonus dialog opens only when the response carries at least
                                // one bonus entry.
                                var bonusLst = res.QueryList<Swift.Lib.Dbase>("bonusLst");
                                if (bonusLst.Count > 0) {
                                        var goBonusDlg = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle, null);
                                        var bonusDlg = goBonusDlg.GetComponent<BonusDlg>();
                                        bonusDlg.SetData(bonusLst, string.Empty, false);
                                }
                                // The rows are rebuilt from current counts so that every slider
                                // and label reflects the consumed units. The outer callback runs
                                // afterwards.
                                LoadItemLst();
                                if (ComposeEvent == null) {
                                        return;
                                } else {
                                        ComposeEvent();
                                }
                        }, true, 4000L, false);
        }
}
