/*
 * Shows the unlock dialog for one skill tree floor, listing the floor's skills, its unlock
 * conditions with met or unmet marks, and its rewards. SetData fills the three lists in that
 * order. LoadCondition decides whether the unlock button can be pressed, and SetData then decides
 * whether it is visible at all. Pressing unlock sends the floor index to the server. A successful
 * reply hides this dialog and opens the unlock tip dialog for the same floor, while a failure
 * shows the reply's description.
 */
using UnityEngine;
using Game.Config;
using Swift.Lib;
using Swift.Server;
using DraroTia;
using System.Collections.Generic;
using UnityEngine.UI;
using DraroTia.Business;

/// <summary>
/// 技能解锁界面
/// </summary>
public class SkillUnlockDlg : MonoBehaviour {

    GameObject goConItem;
    Transform tfConContainer;
    GameObject unlockTip;
    Transform skillList;
    Transform bonusList;
    Button btnUnlock;
    Button btnCancel;

    /// <summary>
    /// Floor index from SetData, sent with the unlock request and passed on to the tip dialog.
    /// </summary>
    int floor;

    // Use this for initialization
    public void Awake () {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();

        goConItem = ctrlPair.GetCtrl("conditionItem");
        tfConContainer = ctrlPair.GetCtrlComponent<Transform>("conditionContainer");
        unlockTip = ctrlPair.GetCtrl("unlockTip");

        skillList = ctrlPair.GetCtrlComponent<Transform>("skillList");

        bonusList = ctrlPair.GetCtrlComponent<Transform>("bonusList");
        btnUnlock = ctrlPair.GetCtrlComponent<Button>("btnUnlock");
        btnCancel = ctrlPair.GetCtrlComponent<Button>("btnCancel");

        btnUnlock.onClick.AddListener(this.OnBtnUnlock);
        btnCancel.onClick.AddListener(this.OnBtnCancel);
    }

    public void SetData(int floorindex, bool canUnlock = true)
    {
        this.floor = floorindex;

        LoadSkillFloor(floorindex);
        LoadCondition(floorindex);
        LoadBonusList(floorindex);

        // canUnlock only controls visibility; whether the button can be pressed comes from
        // LoadCondition's check of the conditions.
        if (!canUnlock)
        {
            btnUnlock.gameObject.SetActive(false);
        }
        else
        {
            btnUnlock.gameObject.SetActive(true);
        }
    }

    void LoadSkillFloor(int floorindex)
    {
        GameObjectUtil.ClearChildren(skillList);
        skillList.GetComponent<SkillTreeFloor>().SetData(floorindex);
    }

    void LoadCondition(int floorindex)
    {
        GameObjectUtil.ClearChildren(tfConContainer);

        SkillTreeFloorInfo info = ConfigMgr.Instance.GetSkillTreeFloorInfo(floorindex);
        // A floor with no config entry, or with a condition group of 0, has nothing to meet, so
        // the tip is hidden and the button enabled.
        if(info == null || info.condition == 0)
        {
            unlockTip.SetActive(false);
            SetUnlockBtnActive(true);
            return;
        }
        List<CondInfo> conds = ConfigHelper.GetConditionsInGp(info.condition);
        PlayerData player = PlayerMgr.Instance.Player;
        
        GameObject item = null;
        Text txtDesc = null;
        // Stays true until the first unmet condition, and the tip is hidden only while every
        // condition so far is met. For the sequence met, unmet, met, the tip goes hidden, shown,
        // shown, and the button ends disabled. An empty list leaves the tip as it was and enables
        // the button.
        bool already = true;
        foreach(CondInfo cond in conds)
        {
            item = GameObjectUtil.CreateItem(goConItem, tfConContainer);
            txtDesc = item.transform.Find("Desc").GetComponent<Text>();
            txtDesc.text = cond.desc;
            if(player.GrowProfile.GetCondState(cond.id) == 1)
            {
                unlockTip.SetActive(!already);
                txtDesc.color = Color.white;
                item.transform.Find("Sign").gameObject.SetActive(true);
            }
            else
            {
                unlockTip.SetActive(true);
                txtDesc.color = new Color(255f/255f, 105f/255f, 107f/255f, 255f/255f);          // #FF696B
                item.transform.Find("Sign").gameObject.SetActive(false);
                already = false;
            }
        }

        SetUnlockBtnActive(already);
    }

    void LoadBonusList(int floorindex)
    {
        GameObjectUtil.ClearChildren(bonusList);

        SkillTreeFloorInfo info = ConfigMgr.Instance.GetSkillTreeFloorInfo(floorindex);
        List<Dbase> rewads = bnRewardHelper.GetRewards(info.reward_id);
        // The bonus prefab is loaded from Resources on each call rather than taken from the
        // dialog's own controls.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
        foreach(Dbase reward in rewads)
        {
            GameObject go = GameObjectUtil.CreateItem(prefab, bonusList);
            BonusCtrl ctrl = go.GetComponent<BonusCtrl>();
            ctrl.SetData(reward);
        }
    }

    void SetUnlockBtnActive(bool enable)
    {
        btnUnlock.interactable = enable;
        Text txt = btnUnlock.transform.Find("Text").GetComponent<Text>();
        if (enable)
        {
            txt.color = new Color(255f / 255f, 247f / 255f, 115f / 255f, 255f / 255f);    // FFF773
        }
        else
        {
            txt.color = Color.white;
        }
        // The scale tween is rewound every time and only runs while the button is enabled, so a
        // disabled button stays at its starting scale.
        TweenScale ts = btnUnlock.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = enable;
    }

    void OnBtnUnlock()
    {
        Dbase dt = new Dbase();
        dt.Add("fr", floor);
        GameSession.Instance.SendAsyn(4000, dt, OnUnlockCallback);
    }
    void OnBtnCancel()
    {
        this.gameObject.SetActive(false);
    }

    void OnUnlockCallback(Dbase db)
    {
        if(RpcResponseUtil.IsSuccessAll(db))
        {
            this.gameObject.SetActive(false);

            GameObject go = DlgMgr.Instance.ShowDlg("SkillUnlockTipDlg", DlgGroup.Middle);
            if(go != null)
            {
                SkillUnlockTipDlg ctrl = go.GetComponent<SkillUnlockTipDlg>();
                ctrl.SetData(floor);
            }
        }
        else
        {
            MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(db));
        }
    }
}
