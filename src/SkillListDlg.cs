/*
 * Lists the player's non-private skills as SkillItemCtrl entries under tfContainer, sorted by
 * category and then by rank. Entries for skills not yet checked show a red point. Clicking an
 * entry opens DlgSkillInfo, marks the skill as checked and clears the matching red point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DraroTia.Business;
using DraroTia;
using Swift;
using Swift.Lib;
using Game.Config;

public class SkillListDlg : MonoBehaviour
{
    Transform tfContainer;
    Button btnBack;

    List<SkillItemCtrl> lstItems;
    void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        tfContainer = ctrlPair.GetCtrlComponent<Transform>("tfContainer");
        btnBack = ctrlPair.GetCtrlComponent<Button>("btnBack");
        btnBack.onClick.AddListener(OnBtnBack);
        lstItems = new List<SkillItemCtrl>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    #region pulic

    public void SetData()
    {
        LoadStuffList();
    }

    #endregion

    void LoadStuffList()
    {
        // Rebuilds from scratch each time: the control list and the container's children are both
        // cleared before the entries are added again.
        lstItems.Clear();
        GameObjectUtil.ClearChildren(tfContainer);

        List<Skill> lstSkills = new List<Skill>();

        foreach (Skill skill in PlayerMgr.Instance.Player.SkillMgr.Values)
        {
            if (skill.priv)
            {
                continue;
            }
            lstSkills.Add(skill);
        }

        lstSkills.Sort(Sort);

        for (int i = 0; i < lstSkills.Count; i++)
        {
            AddItem(lstSkills[i]);
        }
    }

    /// <summary>
    /// For example, category 1 rank 3 sorts before category 1 rank 1, and both sort before any
    /// category 2 skill.
    /// </summary>
    int Sort(Skill a, Skill b)
    {
        //根据技能小类划分大类，按技能大类排序
        int res = a.Info.category.CompareTo(b.Info.category);
        //大类相同则根据技能rank进行从大到小排序
        if (res == 0)
        {
            res = b.Info.rank.CompareTo(a.Info.rank);
        }
        return res;
    }

    void AddItem(Skill st)
    {
        GameObject item = DlgMgr.Instance.LoadDlg("Ctrl/SkillItem", tfContainer);
        SkillItemCtrl itemCtrl = item.GetComponent<SkillItemCtrl>();
        if (itemCtrl != null)
        {
            itemCtrl.SetData_Ins(st.Token, 0, OnItemClick);
            lstItems.Add(itemCtrl);
            if (!st.IsCheck)
            {
                itemCtrl.SetRedPoint(true);
            }
        }
    }

    void OnItemClick(string token)
    {
        // The info dialog opens before the token lookup, so an unknown token still leaves it open
        // with no data set.
        GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle);
        DlgSkillInfo dlg = go.GetComponent<DlgSkillInfo>();
        if (dlg != null)
        {
            Skill st = (Skill)PlayerMgr.Instance.Player.SkillMgr.Query(token);
            if (st == null)
            {
                return;
            }
            if (!st.IsCheck)
            {
                st.IsCheck = true;
                HideRedPoint(token);
            }
            dlg.SetData_ID(st.GetSkillID(), 0);
        }
    }

    void HideRedPoint(string token)
    {
        // Clears the red point on every entry with this token, not just the first.
        for (int i = 0; i < lstItems.Count; i++)
        {
            if (lstItems[i].skillToken == token)
            {
                lstItems[i].SetRedPoint(false);
            }
        }
    }

    void OnBtnBack()
    {
        gameObject.SetActive(false);
    }
}
