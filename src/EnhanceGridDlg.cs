/*
 * Runs the equipment slot enhancement screen for the local player's hero. SetData rebuilds the
 * list of slots that currently hold equipment and selects the first. Select is the central
 * refresh: it marks the chosen list entry, shows the equipped item, compares current with
 * next-level stats, and shows either the materials needed or why enhancement is blocked. The left
 * and right buttons cycle through lstEquip with wrap-around. Enhancing sends the selected slot to
 * the server and, on success, runs Select again and lists the gained stats. nowIndex, lstEquip and
 * dicEquip are shared state and stay valid until the next SetData call.
 */
using Game.Config;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DraroTia.Business;

public class EnhanceGridDlg : MonoBehaviour
{
    GameObject goEnhanceItem;
    Transform tfContent;
    Transform tfMainEquip;
    Text txtMainEquipName;
    Text txtEquipTip;

    Transform tfPropList;
    GameObject goNowStars;
    GameObject goNewStars;
    GameObject goMaxStars;
    GameObject goPropItem;

    Button btnLeft;
    Button btnRight;

    Transform tfMatLst;
    Button btnEnhance;
    Text txtTip;
    GameObject goMatItem;

    Button btnBack;

    /// <summary>
    /// Translates stat keys from SlotPropCalc and GetSlotUpgradePropVal into localized labels; a
    /// key outside these six would throw in ShowProps or OnBtnEnhance.
    /// </summary>
    Dictionary<string, string> dicPropName;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();

        btnBack = pair.GetCtrlComponent<Button>("btnBack");
        btnEnhance = pair.GetCtrlComponent<Button>("btnEnhance");
        btnLeft = pair.GetCtrlComponent<Button>("btnLeft");
        btnRight = pair.GetCtrlComponent<Button>("btnRight");
        tfContent = pair.GetCtrlComponent<Transform>("tfContent");

        tfMainEquip = pair.GetCtrlComponent<Transform>("tfMainEquip");
        tfPropList = pair.GetCtrlComponent<Transform>("tfPropList");
        tfMatLst = pair.GetCtrlComponent<Transform>("tfMatLst");

        txtMainEquipName = pair.GetCtrlComponent<Text>("txtMainEquipName");
        txtTip = pair.GetCtrlComponent<Text>("txtTip");
        txtEquipTip = pair.GetCtrlComponent<Text>("txtEquipTip");

        goEnhanceItem = pair.GetCtrl("goEnhanceItem");
        goNowStars = pair.GetCtrl("goNowStars");
        goNewStars = pair.GetCtrl("goNewStars");
        goMaxStars = pair.GetCtrl("goMaxStars");
        goPropItem = pair.GetCtrl("goPropItem");
        goMatItem = pair.GetCtrl("goMatItem");

        btnEnhance.onClick.AddListener(OnBtnEnhance);
        btnBack.onClick.AddListener(delegate ()
        {
            this.gameObject.SetActive(false);
        });

        // Finds where nowIndex sits in lstEquip and steps back with wrap-around: with 3 slots at
        // position 0, (0 - 1 + 3) % 3 = 2 selects the last one. If nowIndex is not in the list,
        // nothing happens.
        btnLeft.onClick.AddListener(delegate ()
        {
            if (lstEquip == null || lstEquip.Count == 0) { return; }
            for (int i = 0; i < lstEquip.Count; ++i)
            {
                if (lstEquip[i] == nowIndex)
                {
                    int next = (i - 1 + lstEquip.Count) % lstEquip.Count;
                    Select(lstEquip[next]);
                    break;
                }
            }
        });
        btnRight.onClick.AddListener(delegate ()
        {
            if (lstEquip == null || lstEquip.Count == 0) { return; }
            for (int i = 0; i < lstEquip.Count; ++i)
            {
                if (lstEquip[i] == nowIndex)
                {
                    // Steps forward with wrap-around: at position 2 of 3, (2 + 1) % 3 = 0 returns
                    // to the first slot.
                    int next = (i + 1) % lstEquip.Count;
                    Select(lstEquip[next]);
                    break;
                }
            }
        });

        dicPropName = new Dictionary<string, string>();
        dicPropName.Add("hp", LanguageMgr.Instance.GetText("EnhanceGridDlg_9"));
        dicPropName.Add("attack", LanguageMgr.Instance.GetText("EnhanceGridDlg_10"));
        dicPropName.Add("defence", LanguageMgr.Instance.GetText("EnhanceGridDlg_11"));
        dicPropName.Add("agi", LanguageMgr.Instance.GetText("EnhanceGridDlg_12"));
        dicPropName.Add("str", LanguageMgr.Instance.GetText("EnhanceGridDlg_13"));
        dicPropName.Add("mag", LanguageMgr.Instance.GetText("EnhanceGridDlg_14"));

        RedPointMgr.Instance.Register("EnhanceGridDlg", transform);
    }

    /// <summary>
    /// Must be called before the left, right or enhance buttons are used, because it creates
    /// lstEquip and dicEquip and sets the first nowIndex. With no worn equipment, both panels are
    /// hidden and a hint is shown instead.
    /// </summary>
    public void SetData()
    {
        ShowEquipLst();
        transform.Find("InfoPanel").gameObject.SetActive(lstEquip.Count != 0);
        transform.Find("Operation").gameObject.SetActive(lstEquip.Count != 0);

        if (lstEquip.Count == 0)
        {
            txtEquipTip.text = LanguageMgr.Instance.GetText("EnhanceGridDlg_8");
        }
        else
        {
            txtEquipTip.text = LanguageMgr.Instance.GetText("EnhanceGridDlg_2");
            Select(lstEquip[0]);
        }
    }
    private void SetEnhanceRedPoint(bool show)
    {
        btnEnhance.transform.Find("redpoint").gameObject.SetActive(show);
    }
    /// <summary>
    /// nowIndex holds a slot type value, not a position in lstEquip; the arrow handlers search
    /// lstEquip to find its position.
    /// </summary>
    int nowIndex;
    StuffItemCtrl mainStuff;
    List<int> lstEquip;
    Dictionary<int, EnhanceItemCtrl> dicEquip;
    private void Select(int index)
    {
        var player = PlayerMgr.Instance.Player;

        //刷新选中状态
        nowIndex = index;

        RedPointMgr.Instance.Perform(112, null);

        // Only the chosen entry is marked. Every other entry goes through UnSelect, which
        // recomputes its upgrade arrow, so arrows refresh on each selection.
        foreach (var pair in dicEquip)
        {
            if (pair.Key == index)
            {
                pair.Value.Select();
            }
            else
            {
                pair.Value.UnSelect();
            }
        }

        //展示主装备状态：名称、装备图片、
        if (mainStuff == null)
        { mainStuff = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", tfMainEquip).GetComponent<StuffItemCtrl>(); }
        // mainStuff is created once, on the first selection, and reused afterwards. The name
        // lookup expects the slot to hold an item, which ShowEquipLst ensures by listing only worn
        // slots.
        var euuid = player.HeroMgr.GetHero().GetEquip(index);
        mainStuff.SetData_Ins(euuid);
        txtMainEquipName.text = ConfigHelper.GetColorfulItemName(player.StuffMgr.GetStuff(euuid).id);

        //展示属性变化
        ShowProps(index);

        //展示材料提示
        ShowMats(index);

        // The enhance button's red point follows the same CheckCanEnhance test that drives the
        // list entries' arrows.
        SetEnhanceRedPoint(DraroTia.Business.bnCommonHelper.CheckCanEnhance(player, index));
    }

    /// <summary>
    /// Both collections and tfContent are rebuilt from scratch. Only slots the hero is wearing are
    /// included, in the order GetAllTypes returns them.
    /// </summary>
    private void ShowEquipLst()
    {
        var player = PlayerMgr.Instance.Player;

        lstEquip = new List<int>();
        dicEquip = new Dictionary<int, EnhanceItemCtrl>();
        GameObjectUtil.ClearChildren(tfContent);
        var types = EquipSubtypeDefine.GetAllTypes();
        for (int i = 0; i < types.Count; ++i)
        {
            int index = types[i];
            //已穿戴
            if (player.HeroMgr.GetHero().HasEquip(index))
            {
                var go = GameObjectUtil.CreateItem(goEnhanceItem, tfContent);
                var ctrl = go.GetComponent<EnhanceItemCtrl>();
                ctrl.SetData(index, OnItemClick);
                dicEquip.Add(index, ctrl);
                lstEquip.Add(index);
            }
        }
    }

    private void ShowProps(int index)
    {
        var player = PlayerMgr.Instance.Player;

        // Star counters read "now/max" and "now+1/max": at level 3 of 10 they show 3/10 and 4/10.
        // At the maximum, the next-level counter is hidden and the max marker is shown.
        var maxLvl = ConfigHelper.GetMaxSlotEnhanceLevel(index);
        var nowLvl = player.HeroMgr.GetHero().GetSlotLevel(index);

        goNowStars.transform.Find("num").GetComponent<Text>().text = string.Format("{0}/{1}", nowLvl, maxLvl);
        goNewStars.transform.Find("num").GetComponent<Text>().text = string.Format("{0}/{1}", nowLvl + 1, maxLvl);
        goNewStars.SetActive(nowLvl < maxLvl);
        goMaxStars.SetActive(nowLvl == maxLvl);

        // Stats are computed for the current level and the next one. Rows come from nowCalc's
        // keys, and nextCalc is read with the same keys but only while below the maximum.
        var nowCalc = bnCommonHelper.SlotPropCalc(player, index, nowLvl);
        var nextCalc = bnCommonHelper.SlotPropCalc(player, index, nowLvl + 1);

        GameObjectUtil.ClearChildren(tfPropList);
        foreach (var pair in nowCalc)
        {
            var go = GameObjectUtil.CreateItem(goPropItem, tfPropList);
            go.transform.Find("MAX").gameObject.SetActive(nowLvl == maxLvl);
            go.transform.Find("Upgrade").gameObject.SetActive(!(nowLvl == maxLvl));
            go.transform.Find("Txt").GetComponent<Text>().text = dicPropName[pair.Key];

            go.transform.Find("Now").GetComponent<Text>().text = pair.Value.ToString();
            // The upgrade text is written only when the value actually grows: attack 120 → 135
            // shows 135. Otherwise the prefab's text stays.
            if (nowLvl < maxLvl && nextCalc[pair.Key] - pair.Value > 0)
            {
                go.transform.Find("Upgrade").GetComponent<Text>().text = nextCalc[pair.Key].ToString();
            }
        }
    }

    /// <summary>
    /// Checks in order and stops at the first that applies: maximum level reached, then the magic
    /// requirement for the next level. Only when neither blocks are the button and the material
    /// list shown.
    /// </summary>
    private void ShowMats(int index)
    {
        var maxLvl = ConfigHelper.GetMaxSlotEnhanceLevel(index);
        var player = PlayerMgr.Instance.Player;
        var nowLvl = player.HeroMgr.GetHero().GetSlotLevel(index);

        GameObjectUtil.ClearChildren(tfMatLst);
        txtTip.gameObject.SetActive(true);
        if (maxLvl == nowLvl)
        {

            //不显示强化进度按钮 提示,：已达到强化上限
            btnEnhance.gameObject.SetActive(false);
            txtTip.text = string.Format("<color=#cefbde>{0}</color>", LanguageMgr.Instance.GetText("ENHANCEGRIDDLG_159", "已强化到极限"));
            return;
        }
        //需要魔力
        int nl = player.Profile.NeiliID;
        // The player's NeiliID and the next level's required_neili_id are compared as plain
        // integers; the tip turns the required one into its description.
        int nlLimit = ConfigHelper.GetSlotEnhanceInfo(index, nowLvl + 1).required_neili_id;
        if (nl < nlLimit)
        {
            //不显示强化进度按钮 提示,：魔力达到越阶才可以进一步强化
            btnEnhance.gameObject.SetActive(false);
            txtTip.text = string.Format(LanguageMgr.Instance.GetText("ENHANCEGRIDDLG_168", "魔力达到<color=red>{0}</color>可继续强化"),
                ConfigHelper.GetNeiliDesc(nlLimit));
            return;
        }

        //需要钱币或水晶
        txtTip.gameObject.SetActive(false);
        btnEnhance.gameObject.SetActive(true);

        var mats = new Dictionary<int, int>();
        var equips = new Dictionary<int, int>();

        // mats is keyed by cost type and counted through CostMgr; equips is keyed by stuff id and
        // counted through GetStuffCount. A count below the requirement is drawn in red: owning 3
        // of 5 shows a red 3 / 5.
        ConfigHelper.GetSlotEnhanceRequire(index, nowLvl + 1, out mats, out equips);

        foreach (var pair in mats)
        {
            var go = GameObjectUtil.CreateItem(goMatItem, tfMatLst);
            go.GetComponentInChildren<BonusCtrl>().SetData(pair.Key, pair.Value, 0, string.Empty);
            var num = CostMgr.Instance.GetNum(player, pair.Key);
            if (num >= pair.Value)
            {
                go.transform.Find("num").GetComponent<Text>().text = string.Format("{0} / {1}", num, pair.Value);
            }
            else
            {
                go.transform.Find("num").GetComponent<Text>().text = string.Format("<color=#FF0000>{0}</color> / {1}", num, pair.Value);
            }
        }

        foreach (var pair in equips)
        {
            var go = GameObjectUtil.CreateItem(goMatItem, tfMatLst);
            // Equipment costs go to BonusCtrl with a fixed first argument of 22 and the stuff id
            // as the third argument; for mats the key itself is the first argument.
            go.GetComponentInChildren<BonusCtrl>().SetData(22, pair.Value, pair.Key, string.Empty);
            var num = DraroTia.Business.bnCommonHelper.GetStuffCount(player, pair.Key);
            if (num >= pair.Value)
            {
                go.transform.Find("num").GetComponent<Text>().text = string.Format("{0} / {1}", num, pair.Value);
            }
            else
            {
                go.transform.Find("num").GetComponent<Text>().text = string.Format("<color=#FF0000>{0}</color> / {1}", num, pair.Value);
            }
        }
    }

    #region	BtnEvent
    /// <summary>
    /// Sends the selected slot with the locking send. The reply's lvl and index give the gains
    /// between lvl - 1 and lvl, one "label + value" line per stat. Select then redraws the screen
    /// at its new level before the tip appears.
    /// </summary>
    private void OnBtnEnhance()
    {
        Dbase param = new Dbase();
        param.Add("index", nowIndex);
        GameSession.Instance.SendAsyn_Lock(3204, param, delegate (Dbase res)
        {
            if (!RpcResponseUtil.IsSuccessAll(res))
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
            }
            else
            {
                var lvl = res.QueryInt("lvl");
                var index = res.QueryInt("index");
                var info = "";
                var data = ConfigHelper.GetSlotUpgradePropVal(index, lvl, lvl - 1);
                foreach (var pair in data)
                {
                    info += string.Format("{0} + {1}\n", dicPropName[pair.Key], pair.Value);
                }
                Select(nowIndex);
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(info);
                RedPointMgr.Instance.Perform(1, null);
            }
        });
    }
    private void OnItemClick(int index)
    {
        Select(index);
    }
    #endregion
}
