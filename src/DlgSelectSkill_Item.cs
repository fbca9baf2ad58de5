/*
 * Renders one candidate row in the skill selection list. SetData fills the name, the category with
 * its vitality cost, and the icon, and picks the replace group or the wear button. When a
 * prerequisite skill ID is given, it also shows the chance that this skill triggers after it. Both
 * buttons return the row's Skill through the owner's callback. The public skill field lets the
 * owning dialog filter rows by category.
 */
using Game.Config;
using DraroTia;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DlgSelectSkill_Item : MonoBehaviour
{
    private SkillItemCtrl icon;
    private Text txtName;
    private Text txtType;

    private GameObject goReplace;
    private HeroItemCtrl hero;
    private Button btnReplace;
    private Button btnWear;

    private GameObject triggerOb;

    /// <summary>
    /// Read by DlgSelectSkill.FilterList to compare the category, so it must be set through SetData
    /// before filtering.
    /// </summary>
    public Skill skill;
    private Action<Skill> OnSelected;
    // Use this for initialization
    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        this.txtName = pair.GetCtrlComponent<Text>("name");
        this.txtType = pair.GetCtrlComponent<Text>("type");
        this.icon = pair.GetCtrlComponent<SkillItemCtrl>("icon");
        this.goReplace = pair.GetCtrl("replace");
        this.hero = pair.GetCtrlComponent<HeroItemCtrl>("hero");
        this.btnReplace = pair.GetCtrlComponent<Button>("btnreplace");
        this.btnReplace.onClick.AddListener(this.OnBtnClick);
        this.btnWear = pair.GetCtrlComponent<Button>("btnwear");
        this.btnWear.onClick.AddListener(this.OnBtnClick);

        this.triggerOb = pair.GetCtrl("triggerOb");
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetData(Skill s, int index, Action<Skill> callback, bool showOwner = true, int preskillID = 0)
    {
        this.skill = s;
        this.OnSelected = callback;
        var rankInfo = ConfigMgr.Instance.GetRankInfo(this.skill.Info.rank);
        this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, this.skill.Info.name);
        // Vitality is divided by 100 with integer division. For example, 250 shows as 2.
        this.txtType.text = string.Format(LanguageMgr.Instance.GetText("DLGSELECTSKILL_ITEM_53", "{0}、{1}格真气"), SkillCategoryDefine.GetName(this.skill.Info.category), this.skill.Info.vitality / 100);
        this.icon.SetData_ID(this.skill.GetSkillID(0), this.OnIconClick);
        // The replace group shows only when the skill is in use and the owner asked for owners to
        // be shown. In normal mode the wear button always shows.
        if (this.skill.Used && showOwner)
        {
            this.goReplace.SetActive(true);
            this.btnWear.gameObject.SetActive(false);
        }
        else
        {
            this.goReplace.SetActive(false);
            this.btnWear.gameObject.SetActive(true);
        }

        if (preskillID > 0)
        {
            this.triggerOb.gameObject.SetActive(true);
            // Slot index 2 uses a rate of 1, and every other slot uses 0.8.
            float rate = index == 2 ? 1f : 0.8f;
            var prob = DraroTia.Battle.BattleCalc.CalcSkillProb(preskillID, this.skill.GetSkillID(0), rate);
            // The result is divided by 100 and printed with two decimals and a percent sign. For
            // example, 4567 shows as 45.67%. The text lives on a child named Rate under the
            // trigger object.
            this.triggerOb.transform.Find("Rate").GetComponent<Text>().text = string.Format("{0:F2}%", prob/100f);
        }
        else
        {
            this.triggerOb.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shared by both buttons. Nothing happens if no callback was given.
    /// </summary>
    private void OnBtnClick()
    {
        if (this.OnSelected == null)
            return;
        this.OnSelected(this.skill);
    }

    /// <summary>
    /// The clicked ID is not used. The info dialog is opened for this row's skill ID at index 0.
    /// </summary>
    private void OnIconClick(int id)
    {
        var dlg = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle);
        var script = dlg.GetComponent<DlgSkillInfo>();
        if (script != null)
        {
            script.SetData_ID(this.skill.GetSkillID(0), 0, false);
        }
    }
}
