/*
 * Shows a hero panel with the player's nickname, a drawing picked by the profile's Age, seven
 * stats plus neili, and the equipment and skill sub-panels, along with buttons that open other
 * dialogs. Awake looks up controls by name through UICtrlPair and registers a player-data sync
 * routine, a red point and a dialog-state listener, and OnDestroy removes each of them again.
 * SetData stores the hero token, and most refreshes then go through ShowInfo. ShowProp compares
 * each label's shown number with the hero's current value and collects colored gain or loss lines,
 * which ShowInfo shows as a tip only after an equipment change.
 */
using DraroTia;
using ProjectS.Game;
using Game.Config;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DlgHeroInfo : MonoBehaviour {
    // 角色姓名
    private Text txtname;
    // 属性列表
    private Transform tsProp;
    // 规则
    private Button btnInfo;
    // 签到
    private Button btnSign;
    // CD密钥
    private Button btnCDKey;
    // 测试按钮
    private Button btnTest;
    // 图片
    private Image imgDrawing;
    // 技能说明
    private Button btnSkillInfo;

    // 装备组件
    DlgHeroInfo_Equip dlgEquip;
    /// <summary>
    /// Skill sub-panel, refreshed by ShowInfo with the hero, a null second argument and true.
    /// </summary>
    DlgHeroInfo_Skill dlgSkill;

    /// <summary>
    /// Key used with HeroMgr.Query by ShowInfo and the profile handlers, so SetData has to run
    /// before any of them fires.
    /// </summary>
    string token;
    /// <summary>
    /// Reused buffer of stat change lines; ShowProp clears it at the start of each call, so it only
    /// ever holds the latest comparison.
    /// </summary>
    StringBuilder sbPropChange;
    public Action<string> OnNextEvent;
    public Action<string> OnPreEvent;
    bool Growing;

    void Awake() {
        UICtrlPair rectPair = GetComponent<UICtrlPair>();
        txtname = rectPair.GetCtrlComponent<Text>("name");
        tsProp = rectPair.GetCtrlComponent<Transform>("heroprop");
        dlgEquip = rectPair.GetCtrlComponent<DlgHeroInfo_Equip>("heroequip");
        dlgSkill = rectPair.GetCtrlComponent<DlgHeroInfo_Skill>("heroskill");
        btnInfo = rectPair.GetCtrlComponent<Button>("btnInfo");
        btnCDKey = rectPair.GetCtrlComponent<Button>("btnCDKey");
        btnSign = rectPair.GetCtrlComponent<Button>("btnSign");
        btnTest = rectPair.GetCtrlComponent<Button>("btnTest");
        imgDrawing = rectPair.GetCtrlComponent<Image>("Drawing");
        btnSkillInfo = rectPair.GetCtrlComponent<Button>("btnSkillInfo");

        btnSkillInfo.onClick.AddListener(OnBtnSkillInfo);
        btnInfo.onClick.AddListener(OnBtnInfo);
        btnCDKey.onClick.AddListener(OnBtnCDKey);
        btnSign.onClick.AddListener(OnBtnSign);
        btnTest.onClick.AddListener(OnBtnTest);

        // The routine is keyed by this component's instance ID, so several instances each get
        // their own entry, and OnDestroy unregisters with the same key.
        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, GetInstanceID().ToString(), OnSyncPlayerData);
        sbPropChange = new StringBuilder();

        RedPointMgr.Instance.Register("Hero/DlgHeroInfo", transform);
        // When DlgStateMgr reports state (0, 1), OnHeroInfoSelected attaches or detaches the
        // profile listeners.
        DlgStateMgr.instance.AddListener(0, 1, OnHeroInfoSelected);
    }

    void OnDestroy() {
        IDirtyObject.UnregisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, GetInstanceID().ToString());
        RedPointMgr.Instance.UnRegister("Hero/DlgHeroInfo");
        DlgStateMgr.instance.RemoveListener(0, 1, OnHeroInfoSelected);
        // Forces the nlexp and qx listeners off, even if the selection state never turned off
        // before the panel was destroyed.
        OnHeroInfoSelected(false);
    }

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Only the token is kept; the refresh runs at once with ShowInfo's default of no change tip.
    /// </summary>
    public void SetData(string htoken, bool canUplevel = true, bool canSwitch = true) {
        this.token = htoken;
        ShowInfo();
    }

    // 显示信息
    void ShowInfo(bool showPropChange = false) {
        // An unknown token throws with a localized message, so nothing below runs and the panel
        // keeps its old contents.
        Hero hero = (Hero)PlayerMgr.Instance.Player.HeroMgr.Query(token);
        if (hero == null) {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_93", "找不到英雄数据{0}"), token));
        }
        // 角色信息
        txtname.text = ProjectS.Game.Player.Instance.NickName;

        // 图片
        AgeTitleInfo info = ConfigHelper.GetAgeInfo(PlayerMgr.Instance.Player.Profile.Age);
        // The drawing follows the player's profile Age through config, not the hero.
        imgDrawing.sprite = IconMgr.GetDrawing(info.drawing.ToString());
        // 英雄属性
        ShowProp(hero);
        // 显示装备
        dlgEquip.SetData(hero, OnEquipChange);
        dlgSkill.SetData(hero, null, true);

        // The tip needs all three: it was requested, the panel is active, and at least one tracked
        // stat changed.
        if (showPropChange && gameObject.activeSelf && sbPropChange.Length > 0) {
            MsgBoxMgr.Instance.ShowTipMessage(sbPropChange.ToString());
        }

        // Refreshes the red point registered in Awake, passing null data.
        RedPointMgr.Instance.Perform("Hero/DlgHeroInfo", (Dbase)null);
    }

    void ShowProp(Hero hero) {
        int val = 0;
        int change = 0;
        Text txt = null;
        sbPropChange.Clear();

        // The label's current text is the previous value. If the text is not an integer, change
        // keeps its starting 0 and no line is added.
        txt = tsProp.Find("hp/val").GetComponent<Text>();
        if (Int32.TryParse(txt.text, out val))
            change = hero.HP - val;
        // Example: the label shows 120 and hero.HP is 150, so change is 30 and a green line with
        // +30 is appended.
        txt.text = hero.HP.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_122", "<color=green>气血+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_124", "<color=red>气血{0}</color>"), change));
            // Every change line ends in a newline; the trailing one is stripped once all stats are
            // done.
            sbPropChange.AppendLine();
        }

        txt = tsProp.Find("attack/val").GetComponent<Text>();
        // Unlike the HP block, an unparsable label resets change to 0 explicitly, so a stale value
        // from the previous stat can't leak in.
        change = Int32.TryParse(txt.text, out val) ? hero.Attack - val : 0;
        txt.text = hero.Attack.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_135", "<color=green>攻击+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_137", "<color=red>攻击{0}</color>"), change));
            sbPropChange.AppendLine();
        }

        txt = tsProp.Find("defend/val").GetComponent<Text>();
        change = Int32.TryParse(txt.text, out val) ? hero.Defend - val : 0;
        txt.text = hero.Defend.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_148", "<color=green>防御+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_150", "<color=red>防御{0}</color>"), change));
            sbPropChange.AppendLine();
        }

        txt = tsProp.Find("quick/val").GetComponent<Text>();
        change = Int32.TryParse(txt.text, out val) ? hero.Quick - val : 0;
        txt.text = hero.Quick.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_161", "<color=green>先攻+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_163", "<color=red>先攻{0}</color>"), change));
            sbPropChange.AppendLine();
        }
        // Neili is written without comparison, so it never appears in the tip.
        txt = tsProp.Find("neili/val").GetComponent<Text>();
        txt.text = hero.Neili.ToString();

        txt = tsProp.Find("bingqi/val").GetComponent<Text>();
        change = Int32.TryParse(txt.text, out val) ? hero.Agi - val : 0;
        txt.text = hero.Agi.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_187", "<color=green>兵器+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_189", "<color=red>兵器{0}</color>"), change));
            sbPropChange.AppendLine();
        }

        //判断用来显示变化的值是不是存在，如果存在则赋值，这样支持无变化字段
        txt = tsProp.Find("waigong/val").GetComponent<Text>();
        change = Int32.TryParse(txt.text, out val) ? hero.Str - val : 0;
        txt.text = hero.Str.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_200", "<color=green>外功+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_202", "<color=red>外功{0}</color>"), change));
            sbPropChange.AppendLine();
        }

        txt = tsProp.Find("neigong/val").GetComponent<Text>();
        change = Int32.TryParse(txt.text, out val) ? hero.Mag - val : 0;
        txt.text = hero.Mag.ToString();
        if (change != 0) {
            if (change > 0)
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_213", "<color=green>内功+{0}</color>"), change));
            else
                sbPropChange.Append(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_215", "<color=red>内功{0}</color>"), change));
            sbPropChange.AppendLine();
        }
        //去掉最后一个换行
        if (sbPropChange.Length > 0)
            sbPropChange.Remove(sbPropChange.Length - Environment.NewLine.Length, Environment.NewLine.Length);
    }

    /// <summary>
    /// Passed to the equipment panel as its change callback; it asks ShowInfo to show the collected
    /// stat differences.
    /// </summary>
    private void OnEquipChange() {
        ShowInfo(true);
    }

    /// <summary>
    /// While the panel is inactive, updates are ignored and the shown values stay as they were
    /// until the next refresh.
    /// </summary>
    void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields) {
        if (!gameObject.activeSelf)
            return;

        //装备刷新
        if (d is Stuff && dlgEquip.HasEquip(((Stuff)d).Index)) {
            ShowInfo();
        }
    }

    /// <summary>
    /// Toggles the child named "red" under the info button, and does nothing if that child is
    /// missing.
    /// </summary>
    void SetRuleRedPoint(bool active) {
        Transform redPoint = btnInfo.transform.Find("red");
        if (redPoint == null)
            return;
        redPoint.gameObject.SetActive(active);
    }

    void SetUpLevelRedPoint(bool active) {
    }

    /// <summary>
    /// Opens the AttributeDetails dialog in the Middle group and fills it through SetData with no
    /// arguments.
    /// </summary>
    void OnBtnInfo() {
        GameObject dlg = DlgMgr.Instance.ShowDlg("AttributeDetails", DlgGroup.Middle, null);
        AttributeDetails ctrl = dlg.GetComponent<AttributeDetails>();
        ctrl.SetData();
    }

    void OnBtnSign() {
        GameObject dlg = DlgMgr.Instance.ShowDlg("SignDlg", DlgGroup.Middle, null);
        SignDlg ctrl = dlg.GetComponent<SignDlg>();
        ctrl.SetData();
    }

    void OnBtnCDKey() {
        // Prompts for a key with a localized title; the lambda receives the text that was entered.
        MsgBoxMgr.Instance.ShowCDKeyMessage(LanguageMgr.Instance.GetText("DLGHEROINFO_268", "密令"), (string key) => {
            // One fixed literal opens the GM dialog in the Top group locally and sends no request.
            if (key == "我们的目标是没有蛀牙") {
                DlgMgr.Instance.ShowDlg("GM", DlgGroup.Top, null);
                return;
            }
            Dbase data = new Dbase();
            data.Add("key", key);
            // Sends request 3000 carrying the key; the callback runs with the response.
            GameSession.Instance.SendAsyn(3000, data, (Dbase ret) => {
                // If any part fails, the response description is shown as a tip and no bonus
                // dialog opens.
                if (!RpcResponseUtil.IsSuccessAll(ret)) {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(ret));
                    return;
                }
                List<Dbase> bonus = ret.QueryList<Dbase>("bonusLst");
                // A successful response with a missing or empty bonusLst shows nothing at all.
                if (bonus != null && bonus.Count > 0) {
                    GameObject dlg = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle, null);
                    BonusDlg ret_main = dlg.GetComponent<BonusDlg>();
                    ret_main.SetData(bonus, string.Empty, false);
                }
            }, true, 4000, false);
        });
    }

    // 测试
    void OnBtnTest() {
        // Opens RuleDlg in the Middle group with the TestDesc rule type.
        GameObject dlg = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle, null);
        RuleDlg ctrl = dlg.GetComponent<RuleDlg>();
        ctrl.SetData(RuleType.TestDesc);
    }

    void OnBtnSkillInfo() {
        // Marks SkillRuleKnown through RedPointHelper before opening RuleDlg with the Skill rule
        // type.
        RedPointHelper.Instance.SetKnown("SkillRuleKnown");
        GameObject dlg = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle, null);
        RuleDlg ctrl = dlg.GetComponent<RuleDlg>();
        ctrl.SetData(RuleType.Skill);
    }

    /// <summary>
    /// Profile listener for nlexp: the old and new values are ignored, the hero is looked up again,
    /// and only ShowProp reruns, so sbPropChange is rebuilt but never shown.
    /// </summary>
    void OnExpChanged(object oldval, object newval) {
        Hero hero = (Hero)PlayerMgr.Instance.Player.HeroMgr.Query(token);
        if (hero == null) {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_311", "找不到英雄数据{0}"), token));
        }
        // 英雄属性
        ShowProp(hero);
    }

    /// <summary>
    /// Same as OnExpChanged, but for the qx profile field, with its own localized not-found
    /// message.
    /// </summary>
    void OnqxChanged(object oldval, object newval) {
        Hero hero = (Hero)PlayerMgr.Instance.Player.HeroMgr.Query(token);
        if (hero == null) {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("DLGHEROINFO_320", "找不到英雄数据{0}"), token));
        }
        // 英雄属性
        ShowProp(hero);
    }

    /// <summary>
    /// Add and remove come in matching pairs on the same two fields, so toggling on and off leaves
    /// no handler behind.
    /// </summary>
    void OnHeroInfoSelected(bool isOn) {
        if (isOn) {
            PlayerMgr.Instance.Player.Profile.AddListener("nlexp", OnExpChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("qx", OnqxChanged);
        } else {
            PlayerMgr.Instance.Player.Profile.RemoveListener("nlexp", OnExpChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("qx", OnqxChanged);
        }
    }
}
