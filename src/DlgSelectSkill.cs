/*
 * Lets the player pick a skill for a numbered slot from the skills they own. SetData_Hero and
 * SetData_Normal differ only in owner display and sort mode. Each one stores the slot index,
 * resolves the prerequisite skill ID, fills the header, builds every row through LoadSkillList,
 * then applies the category toggles through FilterList. Rows are kept in lstItems so that
 * filtering just switches their visibility instead of rebuilding them. Choosing a row hides the
 * dialog and reports the slot index and the skill token to the caller.
 */
using Game.Config;
using DraroTia;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DlgSelectSkill : MonoBehaviour
{
    private Text txtName;
    private Text txtType;
    private Text txtUnarm;
    private SkillItemCtrl icon;
    private Button btnClose;
    private GameObject goItem;
    private Transform tfContainer;
    private Text txtEmptyHint;

    private GameObject goFilter;
    private List<Toggle> lstFilters;

    private int gid;    //技能的gid

    /// <summary>
    /// Slot index. Each row receives it to pick a trigger rate, and OnSelected returns it to the
    /// caller.
    /// </summary>
    private int index;
    /// <summary>
    /// When true, rows for skills already in use show the replace group instead of the wear button.
    /// </summary>
    private bool showOwner;
    /// <summary>
    /// Skill ID at level index 0 of the skill whose gid was passed as pre, or 0 when the player
    /// doesn't own it. Rows show a trigger probability only when this is greater than 0.
    /// </summary>
    private int preSkillID;
    private int SortMode;   //0：先按品级排序，再已装备排序 1：先已装备排序，再按品级排序
    private Action<int, string> OnSelectEvent;

    /// <summary>
    /// Rows from the latest LoadSkillList, in sorted order; FilterList walks this list.
    /// </summary>
    List<DlgSelectSkill_Item> lstItems;

    // Use this for initialization
    void Awake()
    {
        lstItems = new List<DlgSelectSkill_Item>();
        var pair = GetComponent<UICtrlPair>();
        this.txtName = pair.GetCtrlComponent<Text>("name");
        this.txtType = pair.GetCtrlComponent<Text>("type");
        this.txtUnarm = pair.GetCtrlComponent<Text>("unarm");
        this.icon = pair.GetCtrlComponent<SkillItemCtrl>("icon");
        this.btnClose = pair.GetCtrlComponent<Button>("btnclose");
        this.btnClose.onClick.AddListener(this.OnBtnClose);
        this.goItem = pair.GetCtrl("item");
        this.goItem.SetActive(false);
        this.tfContainer = pair.GetCtrlComponent<Transform>("container");
        this.txtEmptyHint = pair.GetCtrlComponent<Text>("txtemptyhint");

        this.goFilter = pair.GetCtrl("gofilter");
        this.lstFilters = new List<Toggle>();
        Toggle filter = null;
        // Every child of the filter object is expected to carry a Toggle. The child order becomes
        // the list index that FilterList maps to categories.
        for (int i = 0; i < this.goFilter.transform.childCount; i++)
        {
            filter = this.goFilter.transform.GetChild(i).GetComponent<Toggle>();
            filter.onValueChanged.AddListener(this.OnFilterChange);
            this.lstFilters.Add(filter);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetData_Hero(int Cata, int pre, int skillindex, int skillgid, List<int> gidFilter, Action<int, string> selectedEvent)
    {
        this.gid = skillgid;
        this.index = skillindex;

        this.OnSelectEvent = selectedEvent;

        this.showOwner = true;
        // Mode 1 puts in-use skills first and then sorts by rank in descending order.
        this.SortMode = 1;

        var preskill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(pre);
        if (preskill != null)
        {
            this.preSkillID = preskill.GetSkillID(0);
        }
        else
        {
            this.preSkillID = 0;
        }

        // A gid of 0 or less means the slot is empty, so only the unarmed label is shown.
        if (this.gid > 0)
        {
            this.txtName.gameObject.SetActive(true);
            this.icon.gameObject.SetActive(true);
            this.txtUnarm.gameObject.SetActive(false);

            var info = ConfigHelper.GetSkillGroupInfo(gid);
            var rankInfo = ConfigMgr.Instance.GetRankInfo(info.rank);
            this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, info.name);
            this.txtType.text = SkillCategoryDefine.GetName(info.category);

            // An owned skill shows its real icon, and clicking it opens the skill info. An unowned
            // group gets a template icon with no click handler.
            var skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(gid);
            if (skill != null)
            {
                this.icon.SetData_ID(skill.GetSkillID(0), OnIconClick);
            }
            else
            {
                this.icon.SetData_Tmp(gid, 0, null);
            }
        }
        else
        {
            this.txtName.gameObject.SetActive(false);
            this.icon.gameObject.SetActive(false);
            this.txtUnarm.gameObject.SetActive(true);
        }
        // Passing -1 lists every eligible skill, and category narrowing is then done only by
        // FilterList hiding rows.
        this.LoadSkillList(-1, gidFilter);
        this.goFilter.SetActive(true);
        this.FilterList();
    }

    public void SetData_Normal(int skillindex, int pre, int skillgid, List<int> gidFilter, Action<int, string> selectedEvent)
    {
        this.gid = skillgid;
        this.index = skillindex;
        this.OnSelectEvent = selectedEvent;

        this.showOwner = false;
        // Mode 0 sorts by category in ascending order, then by rank in descending order, and
        // ignores whether a skill is in use.
        this.SortMode = 0;

        var preskill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(pre);
        if (preskill != null)
        {
            this.preSkillID = preskill.GetSkillID(0);
        }
        else
        {
            this.preSkillID = 0;
        }

        if (this.gid > 0)
        {
            this.txtName.gameObject.SetActive(true);
            this.icon.gameObject.SetActive(true);
            this.txtUnarm.gameObject.SetActive(false);

            var info = ConfigHelper.GetSkillGroupInfo(gid);
            var rankInfo = ConfigMgr.Instance.GetRankInfo(info.rank);
            this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, info.name);
            this.txtType.text = SkillCategoryDefine.GetName(info.category);

            var skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(gid);
            if (skill != null)
            {
                this.icon.SetData_ID(skill.GetSkillID(0), OnIconClick);
            }
            else
            {
                this.icon.SetData_Tmp(gid, 0, null);
            }
        }
        else
        {
            this.txtName.gameObject.SetActive(false);
            this.icon.gameObject.SetActive(false);
            this.txtUnarm.gameObject.SetActive(true);
        }

        this.LoadSkillList(-1, gidFilter);
        this.goFilter.SetActive(true);
        this.FilterList();
    }

    private void LoadSkillList(int Cata, List<int> gidFilter)
    {
        // Both the child objects and lstItems are cleared, so FilterList never touches rows that
        // were destroyed.
        GameObjectUtil.ClearChildren(this.tfContainer);
        this.lstItems.Clear();
        var skillLibrary = PlayerMgr.Instance.Player.SkillMgr;
        var list = new List<Skill>();
        foreach (Skill each in skillLibrary.Values)
        {
            // Skills flagged priv are never offered.
            if (each.priv)
                continue;

            // gidFilter must not be null. Any gid in it, such as groups already placed in other
            // slots, is left out.
            if (gidFilter.Contains(each.gid))
            {
                continue;
            }
            if (Cata < 0)
            {
                list.Add(each);
            }
            else if (each.Info.category == 0 || each.Info.category == Cata)
            {
                list.Add(each);
            }
        }
        // On an empty list the hint is shown and the method returns early, so no sort or position
        // reset happens and lstItems stays empty.
        if (list.Count == 0)
        {
            if (Cata >= 0)
            {
                this.txtEmptyHint.text = string.Format(LanguageMgr.Instance.GetText("DLGSELECTSKILL_165", "当前没有【{0}】、【奇术】武功"), SkillCategoryDefine.GetName(Cata));
            }
            else
            {
                this.txtEmptyHint.text = LanguageMgr.Instance.GetText("DLGSELECTSKILL_167", "没有武功可用");
            }
            this.txtEmptyHint.gameObject.SetActive(true);
            return;
        }
        else
            this.txtEmptyHint.gameObject.SetActive(false);

        list.Sort(this.CompareSkill);

        for (int i = 0; i < list.Count; i++)
        {
            this.AddListItem(list[i]);
        }
        // Moves the container's local y back to 0 so the rebuilt list starts at its top.
        var pos = (Vector2)this.tfContainer.localPosition;
        pos.y = 0;
        this.tfContainer.localPosition = pos;
    }

    private void AddListItem(Skill sk)
    {
        var go = GameObjectUtil.CreateItem(this.goItem, this.tfContainer);
        var item = go.GetComponent<DlgSelectSkill_Item>();
        if (item != null)
        {
            item.SetData(sk, this.index, this.OnSelected, this.showOwner, this.preSkillID);
            this.lstItems.Add(item);
        }
    }

    private void OnIconClick(int sid)
    {
        var dlg = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle);
        var script = dlg.GetComponent<DlgSkillInfo>();
        if (script != null)
        {
            script.SetData_ID(sid, 0, false);
        }
    }

    /// <summary>
    /// Toggle 0 is skipped. The first toggle that is on from index 1 upward picks the category:
    /// 1→2, 2→1, 3→3, 4→0. With none of these on, category stays -1 and every row is shown. For
    /// example, with toggle 2 on, only rows whose skill category is 1 stay active.
    /// </summary>
    private void FilterList()
    {
        int category = -1;
        for (int i = 1; i < this.lstFilters.Count; i++)
        {
            if (this.lstFilters[i].isOn)
            {
                switch (i)
                {
                    case 1:
                        category = 2;
                        break;
                    case 2:
                        category = 1;
                        break;
                    case 3:
                        category = 3;
                        break;
                    case 4:
                        category = 0;
                        break;

                    default:
                        category = -1;
                        break;
                }
                break;
            }
        }

        for (int j = 0; j < this.lstItems.Count; j++)
        {
            if (category == -1)
            {
                this.lstItems[j].gameObject.SetActive(true);
            }
            else
            {
                // Rows are only hidden, never removed, so turning a filter off again can bring
                // them back without reloading.
                this.lstItems[j].gameObject.SetActive(this.lstItems[j].skill.Info.category == category);
            }
        }
    }

    private void OnSelected(Skill sk)
    {
        // The dialog hides itself before the callback, even when no callback was set.
        this.gameObject.SetActive(false);

        if (this.OnSelectEvent == null)
            return;
        this.OnSelectEvent(this.index, sk.Token);
    }

    private void OnBtnClose()
    {
        this.gameObject.SetActive(false);
    }

    private void OnFilterChange(bool val)
    {
        // Only a toggle turning on refilters. A toggle turning off alone leaves the current
        // visibility unchanged.
        if (val)
            this.FilterList();
    }

    //排序
    int CompareSkill(DraroTia.Skill a, DraroTia.Skill b)
    {
        // Mode 1: if both skills have the same Used state, the higher rank comes first. Otherwise
        // the used skill sorts first.
        if (this.SortMode == 1)
        {
            if (a.Used == b.Used)
            {
                // Negating the comparison gives descending rank. For example, ranks 3 and 5 give
                // -(3.CompareTo(5)) = 1, so the rank 5 skill comes first.
                return -(a.Info.rank).CompareTo(b.Info.rank);
            }
            return a.Used ? -1 : 1;
        }
        else
        {
            // Mode 0: lower category values come first, and within a category the higher rank
            // comes first.
            var tmp = a.Info.category.CompareTo(b.Info.category);
            if (tmp != 0)
                return tmp;
            return -(a.Info.rank).CompareTo(b.Info.rank);
        }
    }
}
