/*
 * Builds the martial-art list screen: each owned entry is placed into one of eight grade sections,
 * and a section and its title show only once unlocked. The screen also shows a total score and the
 * current point balance. SetData fills the screen, and LoadGongfa clears the sections, creates one
 * GongfaItem per owned entry and decides section visibility. Each item calls OnGongfaUpgrade back
 * after an upgrade. A listener on the profile's "gfp" value, added in Awake and removed in
 * OnDestroy, keeps the point text and every item's red point current. GradeList and GradeTitleList
 * hold grade 1 at index 0.
 */
using DraroTia.Business;
using ProjectS.Game;
using Swift.Lib;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 武功界面
/// </summary>
public class GongfaListDlg : MonoBehaviour
{
    private Text txtGFPoint;
    private Transform tfList;
    private GameObject goItem;
    private Button btnInfo;
    private Button btnBack;

    private Button btnGift;

    private Text txtScore;

    void Awake()
    {
        GongfaItemList = new List<GongfaItem>();
        var ucp = GetComponent<UICtrlPair>();
        txtGFPoint = ucp.GetCtrlComponent<Text>("txtGFPoint");
        tfList = ucp.GetCtrlComponent<Transform>("tfList");
        goItem = ucp.GetCtrl("goItem");
        btnInfo = ucp.GetCtrlComponent<Button>("btnInfo");
        btnBack = ucp.GetCtrlComponent<Button>("btnBack");
        btnGift = ucp.GetCtrlComponent<Button>("btnGift");
        txtScore = ucp.GetCtrlComponent<Text>("txtScore");

        btnInfo.onClick.AddListener(OnBtnInfo);
        btnGift.onClick.AddListener(OnBtnGift);
        btnBack.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        GradeList = new List<Transform>();
        GradeTitleList = new List<Transform>();
        // Sections are found by the names List1 to List8 and Title1 to Title8, so index i-1
        // belongs to grade i; a child that is not found adds null.
        for (var i = 1; i <= 8; i++)
        {
            GradeList.Add(tfList.Find(string.Format("List{0}", i)));
            GradeTitleList.Add(tfList.Find(string.Format("Title{0}", i)));
        }
        // Paired with RemoveListener in OnDestroy, so the profile keeps no handler for a destroyed
        // dialog.
        PlayerMgr.Instance.Player.GrowProfile.AddListener("gfp", OngfpChanged);
    }

    void OnEnable()
    {
        EventSystemManager.Instance.Execute("ShowMainTopBar");
    }
    void OnDisable()
    {
        EventSystemManager.Instance.Execute("HideMainTopBar");
    }

    void OnDestroy()
    {
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("gfp", OngfpChanged);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData()
    {
        txtGFPoint.text = PlayerMgr.Instance.Player.GrowProfile.GongfaPoint.ToString();
        LoadGongfa();
        // After reloading, the scroll is reset to 0, which is the bottom end of a ScrollRect's
        // vertical normalized position.
        tfList.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
    }

    /// <summary>
    /// 加载武功
    /// </summary>
    private void LoadGongfa()
    {
        ClearContainers();

        // One flag per grade, and grade 1 is always shown. An active entry of grade g marks g and
        // g+1, so an active grade-3 entry opens List3 and List4. The length check stops grade 8
        // from writing past the array.
        var grades = new int[] { 1, 0, 0, 0, 0, 0, 0, 0 };
        var gfid = 0;
        Game.Config.GongfaInfo info;
        var totalscore = 0;
        var progress = 0;
        foreach (var item in PlayerMgr.Instance.Player.GrowProfile.GongfaList)
        {
            gfid = int.Parse(item.Key);
            info = Game.Config.ConfigMgr.Instance.GetGongfaInfo(gfid);
            // Every owned entry gets an item, even in a section that ends up hidden.
            LoadGongfaItem(gfid, GetGongfaContainer(info.grade));
            progress = (int)item.Value;

            if (bnCommonHelper.IsGongfaActive(progress))
            {
                grades[info.grade - 1] = 1;
                if (info.grade < grades.Length)
                    grades[info.grade] = 1;
            }

            // The score adds every entry, active or not, from its grade and progress.
            totalscore += Game.Config.ConfigHelper.GetGongfaScore(info.grade, progress);
        }

        txtScore.text = totalscore.ToString();

        for (var i = 0; i < GradeList.Count; i++)
        {
            if (i < grades.Length)
            {
                GradeList[i].gameObject.SetActive(grades[i] == 1);
                GradeTitleList[i].gameObject.SetActive(grades[i] == 1);
            }
        }
    }

    /// <summary>
    /// 加载武功项
    /// </summary>
    /// <param name="gfid"></param>
    /// <param name="tfContainer"></param>
    private void LoadGongfaItem(int gfid, Transform tfContainer)
    {
        var go = GameObjectUtil.CreateItem(goItem, tfContainer);
        if (go != null)
        {
            var gfitem = go.GetComponent<GongfaItem>();
            GongfaItemList.Add(gfitem);
            gfitem.SetData(gfid, OnGongfaUpgrade);
        }
    }

    private void OnGongfaUpgrade(int gongfaid)
    {
        var gongfaInfo = Game.Config.ConfigMgr.Instance.GetGongfaInfo(gongfaid);
        // After an upgrade the section after the entry's grade is revealed: index grade is grade+1
        // because the lists start at grade 1, and the bound check leaves grade 8 alone.
        if (gongfaInfo != null && gongfaInfo.grade < GradeList.Count)
        {
            GradeList[gongfaInfo.grade].gameObject.SetActive(true);
            GradeTitleList[gongfaInfo.grade].gameObject.SetActive(true);
        }

        // 刷新开启条件
        foreach (var gfitem in GongfaItemList)
        {
            var progress = PlayerMgr.Instance.Player.GrowProfile.GetGongfaProgress(gfitem.gfID);
            if (!bnCommonHelper.IsGongfaActive(progress))
            {
                gfitem.RefreshState();
            }
        }
    }

    private void RefreshAllGongfaRedPoint()
    {
        foreach (var gfitem in GongfaItemList)
        {
            gfitem.RefreshRedPoint();
        }
    }

    /// <summary>
    /// 清空武功容器
    /// </summary>
    private void ClearContainers()
    {
        // Emptying every section and the item list before LoadGongfa refills them keeps a reload
        // from duplicating entries.
        for (var i = 0; i < GradeList.Count; i++)
        {
            GameObjectUtil.ClearChildren(GradeList[i]);
        }

        GongfaItemList.Clear();
    }

    private Transform GetGongfaContainer(int grade)
    {
        // Maps the 1-based grade to its section; a grade above the section count yields null.
        if (grade <= GradeList.Count)
        {
            return GradeList[grade - 1];
        }
        return null;
    }

    private void OnBtnGift()
    {
        var go = DlgMgr.Instance.ShowDlg("TaskDlg", DlgGroup.Middle);
        if (go != null)
        {
            var tdlg = go.GetComponent<TaskDlg>();
            tdlg.SetData();
        }
    }

    private void OnBtnInfo()
    {
        var go = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle);
        var rd = go.GetComponent<RuleDlg>();
        rd.SetData((int)ERuleType.Gongfa);
    }

    private void OngfpChanged(object oldval, object newval)
    {
        // newval is unboxed as int, so the stored "gfp" value has to be an int. Every item's red
        // point is recomputed on each change of the point total.
        txtGFPoint.text = ((int)newval).ToString();
        RefreshAllGongfaRedPoint();
    }

    private List<Transform> GradeList;
    private List<Transform> GradeTitleList;
    private List<GongfaItem> GongfaItemList;
}
