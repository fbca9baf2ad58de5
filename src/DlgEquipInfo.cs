/*
 * Shows one equipment item's name, rank colour, power score, type, description and per-stat
 * bonuses, and offers actions through buttons. It has two modes. SetData reads an owned item by
 * instance token from the player's stuff manager and can show take-off, replace, enhance and
 * compose buttons with red-point hints. SetData_Tmp shows a config item by id and can only show
 * the buy button. Both modes set eid, which AddEPropItem uses to look up the enhance ratio. Action
 * buttons hide the dialog and pass the stored index, id, token or tag to the opener's Action
 * fields.
 */
using System;
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Swift.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DlgEquipInfo : MonoBehaviour
{
    Text txtName;
    Text txtRank;
    StuffItemCtrl equipCtrl;
    Text txtScore;
    Text txtType;
    Transform tsPropList;
    GameObject goPropItem;
    Text txtDesc;
    Text txtGuide;
    Button btnTakeOff;
    Button btnReplace;
    Button btnClose;
    Button btnUpgrade;
    Button btnBuy;
	Button btnCompose;

    /// <summary>
    /// eindex and etoken are set only by the owned-item SetData, and itag only by SetData_Tmp.
    /// After a call in one mode, the other mode's fields keep their earlier values.
    /// </summary>
    int eindex;
    string etoken;

    int eid;
    string itag;

    /// <summary>
    /// The opener assigns these callbacks, and each is checked for null before use. If one is
    /// unset, its button just closes the dialog, or for buy does nothing.
    /// </summary>
    public Action<int> OnTakeOffEvent;
    public Action<int> OnReplaceEvent;
    public Action<int, string> OnBuyEvent;
	public Action<int, string> OnComposeEvent;


    void Awake()
    {
        var p = GetComponent<UICtrlPair>();
        txtName = p.GetCtrlComponent<Text>("name");
        txtRank = p.GetCtrlComponent<Text>("rank");
        equipCtrl = p.GetCtrlComponent<StuffItemCtrl>("icon");
        txtScore = p.GetCtrlComponent<Text>("score");
        txtType = p.GetCtrlComponent<Text>("type");
        tsPropList = p.GetCtrlComponent<Transform>("proplist");
        goPropItem = p.GetCtrl("propitem");
        txtDesc = p.GetCtrlComponent<Text>("desc");
        txtGuide = p.GetCtrlComponent<Text>("guide");
        btnTakeOff = p.GetCtrlComponent<Button>("btntakeoff");
        btnReplace = p.GetCtrlComponent<Button>("btnreplace");
        btnClose = p.GetCtrlComponent<Button>("btnclose");
        btnUpgrade = p.GetCtrlComponent<Button>("btnupgrade");
        btnBuy = p.GetCtrlComponent<Button>("btnbuy");
		btnCompose = p.GetCtrlComponent<Button>("btncompose");

        btnTakeOff.onClick.AddListener(OnBtnTakeOff);
        btnReplace.onClick.AddListener(OnBtnReplace);
        btnClose.onClick.AddListener(OnBtnClose);
        btnUpgrade.onClick.AddListener(OnBtnUpgrade);
        btnBuy.onClick.AddListener(OnBtnBuy);
		btnCompose.onClick.AddListener(OnBtnCompose);

        // Clicking the background closes the dialog in the same way as the close button.
        EventTriggerListener.Get(p.GetCtrl("bg")).onPointerClick.AddListener((PointerEventData d) =>
        {
            gameObject.SetActive(false);
        });
	
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    // 背包里查看：可强化、可合成
    public void SetData(string token)
    {
        // Bag view: index 0, with enhance and compose allowed and no take-off or replace.
        SetData(token, 0, true, false, true);
    }

    /// <summary>
    /// The optional flags decide which action buttons appear. The enhance flag is also cleared when
    /// the item's rank and level_id give an enhance limit of 0.
    /// </summary>
    public void SetData(string token,int index, bool hasEnhancefunc = false, bool hasUpDownfunc = false, bool hasComposefunc = false)
    {
        etoken = token;
        eindex = index;
		// The token must name an item the player owns, and the result is cast to Stuff; eid is
		// taken from it for the ratio lookup in AddEPropItem.
		Stuff stuff = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(token);
		eid = stuff.id;


        equipCtrl.SetData_Ins(etoken);

		ItemInfo info = stuff.stInfo;
        RankInfo rankinfo = ConfigMgr.Instance.GetRankInfo(info.rank);

        if (ConfigHelper.GetEquipEnhanceLimit(info.rank, info.level_id) == 0)
        {
            hasEnhancefunc = false;
        }

        // rankinfo.color is placed after '#' inside a rich-text colour tag, so it is used as hex
        // digits without the hash.
        txtName.text = string.Format("<color=#{0}>{1}</color>",rankinfo.color,info.name);
        txtRank.text = string.Format("<color=#{0}>{1}</color>", rankinfo.color,rankinfo.name);
		// The score is reused below to check whether the hero has a better equip available for
		// this index.
		int score = bnCommonHelper.ForceScoreCalc_Equip(stuff.id);
		txtScore.text = string.Format(LanguageMgr.Instance.GetText("DLGEQUIPINFO_92", "战斗力：{0}"), score);
		txtType.text = string.Format(LanguageMgr.Instance.GetText("DLGEQUIPINFO_93", "装备类型：{0}"), EquipSubtypeDefine.GetName(info.sub_type));
        txtGuide.text = info.desc;

        LoadEquipProp(info.relation, stuff.Level);

        btnTakeOff.gameObject.SetActive(hasUpDownfunc);
        btnReplace.gameObject.SetActive(hasUpDownfunc);
        btnUpgrade.gameObject.SetActive(hasEnhancefunc);
        btnBuy.gameObject.SetActive(false);
		btnCompose.gameObject.SetActive(hasComposefunc);
        //红点
        if (btnReplace.gameObject.activeSelf)
        {
            // The replace red point is only updated while the button is visible, which requires
            // hasUpDownfunc.
            bool hasBetter = bnCommonHelper.HasBetterEquipForHero(PlayerMgr.Instance.Player, index, score);
            if(hasBetter == true)
            {
                RedPointHelper.Instance.ShowRedPoint(btnReplace.transform);
            }
            else
               RedPointHelper.Instance.HideRedPoint(btnReplace.transform);
        }

        if (btnUpgrade.gameObject.activeSelf)
        {
            bool hasMat = false;
            // Materials are only checked while the item's level is below its enhance limit. At the
            // cap, hasMat stays false and the upgrade red point is hidden even if materials exist.
            if (stuff.Level < ConfigHelper.GetEquipEnhanceLimit(info.rank, info.level_id))
            {
                hasMat = bnCommonHelper.HasEnhanceMat(PlayerMgr.Instance.Player);
            }
            if (hasMat == true)
            {
                RedPointHelper.Instance.ShowRedPoint(btnUpgrade.transform);
            }
            else
               RedPointHelper.Instance.HideRedPoint(btnUpgrade.transform);
        }
    }

    /// <summary>
    /// Previews a config item by id. The level defaults to 0, so no enhance bonus is shown unless a
    /// level is passed. OnBuy replaces any earlier buy callback.
    /// </summary>
    public void SetData_Tmp(int itemId, string itemtag, bool canBuy, Action<int,string> OnBuy,bool canGet = true, int level = 0)
    {
        eid = itemId;
        itag = itemtag;
        OnBuyEvent = OnBuy;


        ItemInfo info = ConfigMgr.Instance.GetItemInfo(eid);


        equipCtrl.SetData_Tmp(itemId, 0, null, false);


        RankInfo rankinfo = ConfigMgr.Instance.GetRankInfo(info.rank);

        txtName.text = string.Format("<color=#{0}>{1}</color>", rankinfo.color, info.name);
        txtRank.text = string.Format("<color=#{0}>{1}</color>", rankinfo.color,rankinfo.name);
        txtScore.text = string.Format(LanguageMgr.Instance.GetText("DLGEQUIPINFO_131", "战斗力：{0}"), bnCommonHelper.ForceScoreCalc_Equip(itemId));
        txtType.text = string.Format(LanguageMgr.Instance.GetText("DLGEQUIPINFO_132", "装备类型：{0}"), EquipSubtypeDefine.GetName(info.sub_type));
        txtGuide.text = info.desc;
        LoadEquipProp(info.relation, level);

        btnTakeOff.gameObject.SetActive(false);
        btnReplace.gameObject.SetActive(false);
        btnUpgrade.gameObject.SetActive(false);
        btnBuy.gameObject.SetActive(canBuy);
		btnCompose.gameObject.SetActive(false);
    }


    void LoadEquipProp(int ePropID, int level)
    {
        // Old rows are removed first, because the same dialog instance is reused for different
        // items.
        GameObjectUtil.ClearChildren(tsPropList);

        EquipPropInfo info = ConfigMgr.Instance.GetEquipPropInfo(ePropID);
        if (info == null)
        {
            // A missing property id throws with a localized message instead of leaving the list
            // empty.
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("DLGEQUIPINFO_146", "找不到装备属性id={0}"), ePropID));
        }

        // Six flat bonuses are listed first, then six percentage bonuses; AddEPropItem skips any
        // value of 0.
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_147", "气血加成"), info.add_hp, level, false);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_148", "攻击加成"), info.add_attack, level, false);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_149", "防御加成"), info.add_defend, level, false);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_150", "兵器加成"), info.add_agi, level, false);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_151", "外功加成"), info.add_str, level, false);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_152", "内功加成"), info.add_mag, level, false);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_153", "气血加成"), info.add_hp_percent, level, true);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_154", "攻击加成"), info.add_attack_percent, level, true);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_155", "防御加成"), info.add_defend_percent, level, true);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_156", "兵器加成"), info.add_agi_percent, level, true);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_157", "外功加成"), info.add_str_percent, level, true);
        AddEPropItem(LanguageMgr.Instance.GetText("DLGEQUIPINFO_158", "内功加成"), info.add_mag_percent, level, true);
    }

    void AddEPropItem(string title, int val, int level, bool ratio)
    {
        if (val == 0)
            return;

        string content = string.Empty;

        // The ratio is looked up with the eid stored by the last SetData call, not with ePropID.
        float addRatio = ConfigHelper.GetEquipEnhanceRatio(this.eid, level);

        // Percentage values are stored in hundredths of a percent, so val 1250 shows as 12.50%.
        // When level is above 0, the extra is val*addRatio/100 rounded to an int; for example, val
        // 1250 with addRatio 20 gives 250, shown as + 2.50%.
        if (ratio)
        {
            if (level == 0)
            {
                content = string.Format("{0}：{1:F2}%", title, val / 100f);
            }
            else
            {
                int addVal = (int)Math.Round(val * addRatio / 100f);
                content = string.Format("{0}：{1:F2}% <color=#cefbde>+ {2:F2}%</color>", title, val / 100f, addVal / 100f);
            }
              
        }else
        {
            // Flat values are shown as they are. For example, val 300 with addRatio 15 gives
            // Math.Round(45) = 45, shown as 300 + 45.
            if (level == 0)
            {
                content = string.Format("{0}：{1}", title, val);
            }
            else
            {
                int addVal = (int)Math.Round(val * addRatio / 100f);
                content = string.Format("{0}：{1} <color=#cefbde>+ {2}</color>", title, val, addVal);
            }
        }

        // Each line is a copy of the template goPropItem placed under tsPropList.
        GameObject go = GameObjectUtil.CreateItem(goPropItem, tsPropList);
        Text t = go.GetComponent<Text>();
        t.text = content;
    }

    void OnBtnUpgrade()
    {
        // Opens the enhance dialog with the owned token. This dialog hides only when the opened
        // object has a DlgEnhance component.
        GameObject obj = DlgMgr.Instance.ShowDlg("EnhanceDlg", DlgGroup.Middle);
        if (obj != null)
        {
            DlgEnhance dlg = obj.GetComponent<DlgEnhance>();
            if (dlg != null)
            {
                dlg.SetData(etoken);
                gameObject.SetActive(false);
            }
        }
    }

    void OnBtnBuy()
    {
        if (this.OnBuyEvent == null)
            return;

        // Passes eid and the tag from SetData_Tmp to the buy callback; the dialog stays open.
        OnBuyEvent(this.eid, itag);
    }

    void OnBtnClose()
    {
        gameObject.SetActive(false);
    }

    void OnBtnReplace()
    {
        // The dialog hides before the callback runs, so with no callback set the button acts only
        // as a close.
        gameObject.SetActive(false);

        if (OnReplaceEvent == null)
            return;

        OnReplaceEvent(eindex);
    }

    void OnBtnTakeOff()
    {
        gameObject.SetActive(false);

        if (OnTakeOffEvent == null)
            return;

        OnTakeOffEvent(eindex);
    }

	void OnBtnCompose()
	{
		gameObject.SetActive(false);

		if (OnComposeEvent == null)
			return;

		// Compose passes both the id and the token, and the token is only set in owned-item mode.
		OnComposeEvent(eid, etoken);
	}

}
