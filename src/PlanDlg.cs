/*
 * Drives the training-plan dialog. It lists the courses the player can take now, lets the player
 * queue exactly six course ids into fixed slots, and sends that list to the server to run. SetData
 * rebuilds everything in a fixed order: it clears the queue, reloads and groups the courses,
 * restores the last saved picks from PlayerPrefs, then refreshes the guide and endless-mode
 * controls, and it can go straight on to execution. Picks are kept in lstCourseIds, which
 * RefreshSelectedItems copies into the slot items and which decides whether the execute button
 * works. OnExecute checks the count, fatigue and an in-flight flag before sending, and
 * OnExecuteReturn passes the ids and the mode to the result dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Swift;
using Swift.Lib;
using Swift.Server;
using Game.Config;
using DraroTia;

public class PlanDlg : MonoBehaviour
{
    Transform tfPool;
    GameObject goItem;
    Toggle tgBase;//基础练功
    Toggle tgSkill;//技能练功
    GameObject goInfo;
    Image imgIcon;
    Text txtName;
    Text txtType;

    Transform tfPropList;
    GameObject goPropItem;

    GameObject goGetPanel;
    
    Button btnJumpMain;//跳转 主界面
    Button btnJumpCardShop;//跳转 烟卡商店
    Button btnJumpSkill;//跳转 上限

    Transform tfSelected;
    Button btnClear;
    Button btnExecute;
    Text txtCount;

    Button btnSkillInfo;//技能 点击
    Text txtEndlessTip;//解锁连续练功 提示
    Button btnEndless;

    Button btnClose;

    /// <summary>
    /// Course entries shown under tfPool, in sorted order; FirstGuide treats index 0 as the first
    /// displayed course.
    /// </summary>
    List<PlanItemDlg> lstItems;
    /// <summary>
    /// Slot items found under tfSelected in Awake; slot i shows lstCourseIds[i] or an empty slot.
    /// </summary>
    List<PlanItemDlg> lstSelected;

    /// <summary>
    /// Queued course ids in pick order, held to six by PickCourse. Duplicates are allowed because
    /// nothing checks whether an id is already queued.
    /// </summary>
    List<int> lstCourseIds;//练功安排
    /// <summary>
    /// Set while a request is in flight so a second click cannot send again; cleared in
    /// OnExecuteReturn and in SetData.
    /// </summary>
    bool Executing;
    /// <summary>
    /// Course last shown by ShowCourseInfo, read by OnBtnSkillInfo.
    /// </summary>
    int CurCid;
    /// <summary>
    /// 0 for the normal button and 1 for endless. It is set before OnExecute, read when the
    /// response arrives, and passed on to the result dialog.
    /// </summary>
    int ExecuteMode;//执行模式
    void Awake()
    {
        lstItems = new List<PlanItemDlg>();
        lstSelected = new List<PlanItemDlg>();
        lstCourseIds = new List<int>();
        var pair = GetComponent<UICtrlPair>();
        tfPool = pair.GetCtrlComponent<Transform>("tfPool");
        goItem = pair.GetCtrl("goItem");
        tgBase = pair.GetCtrlComponent<Toggle>("BaseTg");
        // Both toggles call SetFilter, with 0 or 1, only when switched on, so switching one off
        // calls nothing.
        tgBase.onValueChanged.AddListener(delegate (bool ison)
        {
            if(ison)
                SetFilter(0);
        });
        tgSkill = pair.GetCtrlComponent<Toggle>("SkillTg");
        tgSkill.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
                SetFilter(1);
        });
        goInfo = pair.GetCtrl("goInfo");
        imgIcon = pair.GetCtrlComponent<Image>("imgIcon");
        txtName = pair.GetCtrlComponent<Text>("txtName");
        txtType = pair.GetCtrlComponent<Text>("txtType");
        
        tfPropList = pair.GetCtrlComponent<Transform>("tfPropList");
        goPropItem = pair.GetCtrl("goPropItem");

        tfSelected = pair.GetCtrlComponent<Transform>("tfSelected");
        txtCount = pair.GetCtrlComponent<Text>("txtCount");
        btnClear = pair.GetCtrlComponent<Button>("btnClear");
        btnExecute = pair.GetCtrlComponent<Button>("btnExecute");
        btnClose = pair.GetCtrlComponent<Button>("btnClose");

        btnClear.onClick.AddListener(OnBtnClear);
         btnExecute.onClick.AddListener(OnBtnExecute);
        btnClose.onClick.AddListener(OnBtnClose);

        goGetPanel = pair.GetCtrl("getPanel");
        btnJumpMain = pair.GetCtrlComponent<Button>("btnJumpMain");
        btnJumpMain.onClick.AddListener(OnBtnJumpMain);
        btnJumpCardShop = pair.GetCtrlComponent<Button>("btnJumpCardShop");
        btnJumpCardShop.onClick.AddListener(OnBtnJumpCardShop);
        btnJumpSkill = pair.GetCtrlComponent<Button>("btnJumpSkill");
        btnJumpSkill.onClick.AddListener(OnBtnJumpSkill);

        btnSkillInfo = pair.GetCtrlComponent<Button>("btnSkill");
        btnSkillInfo.onClick.AddListener(OnBtnSkillInfo);
        txtEndlessTip = pair.GetCtrlComponent<Text>("txtEndless");
        btnEndless = pair.GetCtrlComponent<Button>("btnEndless");
        btnEndless.onClick.AddListener(OnBtnEndlessClick);
        // Each preset slot cancels through OnItemCancel. The list follows the child order, which
        // RefreshSelectedItems relies on for slot indices.
        for (int i = 0; i < tfSelected.childCount; i++)
        {
            PlanItemDlg item = tfSelected.GetChild(i).GetComponent<PlanItemDlg>();
            item.OnItemSelected = OnItemCancel;
            lstSelected.Add(item);
        }
    }

    /// <summary>
    /// The order matters. OnBtnClear empties the queue before AutoPick refills it, and FirstGuide
    /// and ShowMode need lstItems loaded. ShowEndlessPlan runs after AutoPick so it can stop the
    /// execute-button tween that a full restored queue just started. With autoExe true the restored
    /// queue runs in endless mode at once; if fewer than six ids were restored, OnExecute only
    /// shows its shortage tip.
    /// </summary>
    public void SetData(bool autoExe = false)
    {
        Executing = false;
        OnBtnClear();
        LoadCourseList();
        AutoPick();
        FirstGuide();
        ShowMode(lstItems.Count > 0);
        ShowEndlessPlan();//新增 连续练功
        if (autoExe) OnBtnEndlessClick();
    }
    /// <summary>
    /// Builds the course list from the profile's CourseList, whose keys are course ids as strings.
    /// Entries with value 0 are skipped, and a course is kept only while age_appear &lt;= Age &lt;
    /// age_disappear; for example, appear 8 and disappear 12 keeps it for ages 8 to 11.
    /// </summary>
    void LoadCourseList()
    {
        lstItems.Clear();
        GameObjectUtil.ClearChildren(tfPool);
        Dbase list = PlayerMgr.Instance.Player.Profile.CourseList;
        int courseId = 0;
        CourseInfo ci = null;
        int age = PlayerMgr.Instance.Player.Profile.Age;
        var lsAll = new List<CourseInfo>();
        foreach (var Vkey in list)
        {
            if ((int)Vkey.Value == 0) continue;// 只加载不为0的课程 
            courseId = int.Parse(Vkey.Key);
            ci = ConfigMgr.Instance.GetCourseInfo(courseId);
            if (ci.age_appear <= age && age < ci.age_disappear)
            {
                lsAll.Add(ci);
            }
        }
        // Grouping before sorting leaves one course per group, and the sort then sets the display
        // order regardless of dictionary order.
        CourseGroupFilter(lsAll);

        lsAll.Sort(Sort);

        for (var i = 0; i < lsAll.Count; i++)
        {
            AddItem(lsAll[i].id);
        }
    }

    /// <summary>
    /// Endless mode unlocks at age 10 once statistic "24" reaches 15. With a value of 12, times is
    /// 3 and the tip asks for 3 more rounds. At 15 or more, the endless button appears and the
    /// execute button's pulse tween is stopped and its scale reset.
    /// </summary>
    void ShowEndlessPlan()
    {
        if (PlayerMgr.Instance.Player.Profile.Age >= 10)
        {
            var times = 15 - PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("24");//年龄大于10解锁连续练功;一天练功15次解锁连续练功
            if (times <=0)//一天练功*15解锁连续练功
            {
                txtEndlessTip.text = string.Empty;
                btnEndless.gameObject.SetActive(true);
                btnExecute.GetComponent<TweenScale>().enabled = false;
                btnExecute.transform.localScale = Vector3.one;
            }
            else
            {
                txtEndlessTip.text = String.Format(LanguageMgr.Instance.GetText("PLANDLG_172", "再练功{0}轮，可开启<color=#CEFBDE>【连续练功】</color>功能"), times);
                btnEndless.gameObject.SetActive(false);
            }
        }
        else
        {
            txtEndlessTip.text = string.Empty;
            btnEndless.gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// Shrinks the list in place to one course per group, keeping the highest id; courses 4 and 7
    /// in the same group leave only 7. The caller's list object is reused, so LoadCourseList sees
    /// the result.
    /// </summary>
    void CourseGroupFilter(List<CourseInfo> lst)
    {
        if (lst == null || lst.Count == 0) return;
        Dictionary<int, CourseInfo> dict = new Dictionary<int, CourseInfo>();
        for (int i = 0; i < lst.Count; i++)
        {
            CourseInfo info = lst[i];
            if (!dict.ContainsKey(info.group))
            {
                dict.Add(info.group, info);
            }
            else
            {
                if (info.id > dict[info.group].id)
                {
                    dict[info.group] = info;
                }
            }
        }
        lst.Clear();
        foreach (var each in dict.Values)//加载合并可执行的课程组
        {
            lst.Add(each);
        }
    }
    /// <summary>
    /// Comparison for List.Sort, ascending by sort. Only a's category is checked. When it is 7,
    /// ties go to the course whose skill (found through para) has the higher level, then the higher
    /// share of exp toward the next level, then the lower id. For example, equal sort with skill
    /// levels 5 and 3 puts the level-5 course first. Other ties fall back to id.
    /// </summary>
    int Sort(CourseInfo a, CourseInfo b)
    {
        int ret = 0;
        if (a.category == 7)
        {
            ret = a.sort.CompareTo(b.sort);
            if (ret == 0)
            {
                Skill skillA = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(a.para);
                Skill skillB = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(b.para);
                ret = skillB.level.CompareTo(skillA.level);
                if (ret == 0)
                {
                    // Multiplying by 1f makes the division floating point, so 30 of 100 gives 0.3
                    // rather than 0.
                    ret = (skillB.Exp * 1f / skillB.Info.exp).CompareTo(skillA.Exp * 1f / skillA.Info.exp);
                    if (ret == 0)
                    {
                        ret = a.id.CompareTo(b.id);
                    }
                }
            }
            return ret;
        }
        else
        {
            ret = a.sort.CompareTo(b.sort);
            if (ret == 0)
            {
                ret = a.id.CompareTo(b.id);
            }
            return ret;
        }
    }
    /// <summary>
    /// With no courses, the info panel is replaced by the panel of jump buttons. The main and
    /// card-shop buttons appear only when FuncActivateMgr reports functions 4 and 2 active.
    /// </summary>
    void ShowMode(bool hasCourse)
    {
        if (hasCourse)
        {
            goInfo.SetActive(true);
            goGetPanel.SetActive(false);
        }
        else
        {
            goInfo.SetActive(false);
            goGetPanel.SetActive(true);
            btnJumpMain.gameObject.SetActive(FuncActivateMgr.Instance.CheckFuncActive(4, false));
            btnJumpCardShop.gameObject.SetActive(FuncActivateMgr.Instance.CheckFuncActive(2, false));
        }
    }
    /// <summary>
    /// Clones goItem under tfPool. These items pick through OnItemPick, while slot items cancel.
    /// </summary>
    void AddItem(int cid)
    {
        GameObject go = GameObjectUtil.CreateItem(goItem, tfPool);
        if (go != null)
        {
            PlanItemDlg item = go.GetComponent<PlanItemDlg>();
            item.OnItemSelected = OnItemPick;
            item.SetData(cid, false);
            item.SetUsed(cid);
            lstItems.Add(item);
        }
    }
    /// <summary>
    /// Restores the comma-separated ids saved by SavePick, in saved order, picking each listed item
    /// whose Cid matches. Ids no longer listed are ignored, and picks are silent so the info panel
    /// stays unchanged.
    /// </summary>
    void AutoPick()
    {
        string coursecids = PlayerPrefs.GetString("course");
        if (string.IsNullOrEmpty(coursecids))
        {
            return;
        }
        List<int> list = ConfigHelper.SplitToIntList(coursecids, ',');
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < lstItems.Count; j++)
            {
                if (lstItems[j].Cid == list[i])
                {
                    PickCourse(lstItems[j], true);
                }
            }
        }
    }
    /// <summary>
    /// Joins the queue with commas, for example 3,5,5,8,9,12, or stores an empty string for an
    /// empty queue.
    /// </summary>
    void SavePick()
    {
        string str = string.Empty;
        for (int i = 0; i < lstCourseIds.Count; i++)
        {
            if (i == 0)
            {
                str = lstCourseIds[i].ToString();
            }
            else
            {
                str += ',' + lstCourseIds[i].ToString();
            }
        }
        PlayerPrefs.SetString("course", str);
    }

    void SetFilter(int filter)
    {
    }
    void OnItemPick(PlanItemDlg item)
    {
        PickCourse(item);
    }
    /// <summary>
    /// With six ids queued, the tip is shown and nothing is added, yet the info panel and highlight
    /// still update unless silent. FirstGuide runs again so the red point hides once six are
    /// queued.
    /// </summary>
    void PickCourse(PlanItemDlg item, bool silence = false)
    {
        if (lstCourseIds.Count >= 6)
        {
			SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("PLANDLG_317", "已经添加了6个练功安排！"));
        }
        else
        {
            lstCourseIds.Add(item.Cid);
            RefreshSelectedItems();
        }
        if (!silence)
        {
            ShowCourseInfo(item.Cid);
            SetSelectState(item.Cid);
        }
        FirstGuide();
    }
    /// <summary>
    /// Records the course as current and fills the info panel. Category 7 courses look up their
    /// skill through para: the reward id depends on the skill level, and the type line shows level,
    /// max level and the exp still needed. Other courses use reward level 1 and the category name.
    /// Reward lines are rebuilt from scratch, with SkillExpAdd added to skill-exp rewards; 20 plus
    /// an add of 5 shows +25.
    /// </summary>
    void ShowCourseInfo(int cid)
    {
        CurCid = cid;
        CourseInfo ci = ConfigMgr.Instance.GetCourseInfo(cid);
        int rewardid = 0;
        btnSkillInfo.gameObject.SetActive(false);
        if (ci.category == 7)
        {
            Skill skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(ci.para);
            if (skill != null)
            {
                btnSkillInfo.gameObject.SetActive(true);
                int max = ConfigHelper.GetSkillMaxLevel(skill.GetSkillID(0));
                txtType.text =String.Format( LanguageMgr.Instance.GetText("PLANDLG_347", "{0}级 / {1}级\n（升级还需经验<color=red>{2}</color>）"), skill.level, max, skill.Info.exp - skill.Exp);
                rewardid = ConfigHelper.GetCourseReward(ci.id, skill.level);
                RankInfo rank = ConfigMgr.Instance.GetRankInfo(skill.Info.rank);
                txtName.text = String.Format("<color=#{0}>{1}</color>", rank.color, ci.name);
            }
            else
            {
                txtName.text = ci.name;
                txtType.text = LanguageMgr.Instance.GetText("PLANDLG_353", "找不到技能信息");
            }
        }
        else
        {
            txtType.text = CourseCataDefine.GetName(ci.category);
            rewardid = ConfigHelper.GetCourseReward(ci.id, 1);
            txtName.text = ci.name;
        }
        GameObjectUtil.ClearChildren(tfPropList);
        // A zero reward id returns here, so the fatigue line below is not shown for that course
        // either.
        if (rewardid == 0) return;
        List<RewardInfo> rewards = ConfigHelper.GetRewardList(rewardid);
        if (rewards.Count > 0)
        {
            RewardInfo reward = null;
            GameObject go;
            int num = 0;
            for (int i = 0; i < rewards.Count; i++)
            {
                reward = rewards[i];
                num = reward.reward_count;
                if (reward.reward_type == BonusType.SkillExp)
                {
                    num += PlayerMgr.Instance.Player.Profile.SkillExpAdd;
                }
                go = GameObjectUtil.CreateItem(goPropItem, tfPropList);
                if (go != null)
                {
                    go.GetComponent<Text>().text = string.Format("{0} <color=#cefbde>+{1}</color>", BonusType.GetBonusName(reward.reward_type), num);
                }
            }
        }
        // The fatigue cost is listed in red after the rewards.
        if(ci.add_fatigue>0)
        {
            GameObject go = GameObjectUtil.CreateItem(goPropItem, tfPropList);
            if (go != null)
            {
                go.GetComponent<Text>().text = string.Format("{0} <color=red>+{1}</color>", BonusType.GetBonusName(BonusType.Fatigue), ci.add_fatigue);
            }
        }
    }
    void ClearCourseInfo()
    {
        txtName.text = string.Empty;
        txtType.text = string.Empty;
        btnSkillInfo.gameObject.SetActive(false);
        GameObjectUtil.ClearChildren(tfPropList);
    }

    void SetSelectState(int cid)
    {
        for (int i = 0; i < lstItems.Count; i++)
        {
            lstItems[i].SetSelected(cid);
        }
    }
    /// <summary>
    /// Slot objects are named by their index, so the name gives the position in lstCourseIds.
    /// Removing an id shifts the later ones down, and RefreshSelectedItems redraws every slot.
    /// </summary>
    void OnItemCancel(PlanItemDlg item)
    {
        if (item.IsEmpty) return;
        int index = int.Parse(item.gameObject.name);
        lstCourseIds.RemoveAt(index);
        RefreshSelectedItems();
    }
    /// <summary>
    /// Slots beyond the queue get cid 0 so they show empty. Execution is enabled only at exactly
    /// six.
    /// </summary>
    void RefreshSelectedItems()
    {
        txtCount.text =String.Format("({0}/6)", lstCourseIds.Count);
        for (int i = 0; i < lstSelected.Count; i++)
        {
            if (i < lstCourseIds.Count)
            {
                lstSelected[i].SetData(lstCourseIds[i], true);
            }
            else
            {
                lstSelected[i].SetData(0, true);
            }
        }
        SetExecuteEnable(lstCourseIds.Count == 6);
    }
    /// <summary>
    /// The button text and the count label share one color: yellow when enabled, white otherwise.
    /// The tween is reset to its start and runs only while enabled.
    /// </summary>
    void SetExecuteEnable(bool enable)
    {
        btnExecute.interactable = enable;
        Text txt = btnExecute.transform.Find("Text").GetComponent<Text>();
        if (enable)
        {
            txt.color = new Color(1.0f, 247.0f / 255.0f, 115.0f / 255.0f);
        }
        else
        {
            txt.color = Color.white;
        }
        txtCount.color = txt.color;
        TweenScale ts = btnExecute.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = enable;
    }
    /// <summary>
    /// Puts the guide red point on the first listed course only when that course has id 1 and
    /// statistic "24" is still 0. The point stays active while fewer than six ids are queued, and
    /// red-point config 3071 supplies its offset.
    /// </summary>
    void FirstGuide()
    {
        if (lstItems.Count == 0) return;
        if (lstItems[0].Cid == 1 && PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("24") == 0)
        {
            RedPointInfo info = ConfigMgr.Instance.GetRedPointInfo(3071);
            RedPointHelper.Instance.SetRedPointActive(lstItems[0].transform, lstCourseIds.Count < 6, new Vector2(info.dev_x, info.dev_y));
        }
    }
    /// <summary>
    /// SetData also calls this, so reopening the dialog always starts from an empty queue before
    /// AutoPick.
    /// </summary>
    void OnBtnClear()
    {
        lstCourseIds.Clear();
        RefreshSelectedItems();
        ClearCourseInfo();
    }
    void OnBtnExecute()
    {
        ExecuteMode = 0;
        OnExecute();
    }
    void OnBtnEndlessClick()
    {
        ExecuteMode = 1;
        OnExecute();
    }
    /// <summary>
    /// The checks run in order. First six ids are needed. Next, fatigue at or above the phase limit
    /// plus FatigueLimitAdd opens the drug dialog instead of sending. Last comes the in-flight
    /// flag. Picks are saved for a later AutoPick only from age 10. The queue is sent as cidlist in
    /// request 3800.
    /// </summary>
    void OnExecute()
    {
        if (lstCourseIds.Count < 6)
        {
			SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("PLANDLG_480", "练功安排数量不足！"));
            return;
        }
        PlayerData player = PlayerMgr.Instance.Player;
        PhaseInfo phase = ConfigMgr.Instance.GetPhaseInfo(player.Profile.Phase);
        if (player.Profile.Fatigue >= (phase.fatigue_limit + player.Profile.FatigueLimitAdd))
        {
            GameObject go = DlgMgr.Instance.ShowDlg("PlanUseDrugDlg", DlgGroup.Middle);
            if(go)
            {
                DlgPlanUseDrug aslPlanUseDrug = go.GetComponent<DlgPlanUseDrug>();
                aslPlanUseDrug.SetData(null);
            }
            return;
        }
        if (Executing) return;
        Executing = true;

        if (PlayerMgr.Instance.Player.Profile.Age >= 10)
        {
            SavePick();
        }

        Dbase db = new Dbase();
        db.Add("cidlist", lstCourseIds);
        GameSession.Instance.SendAsyn(3800, db, OnExecuteReturn, true);
    }

    /// <summary>
    /// Clears the flag whatever the outcome. On success the dialog hides and the result dialog gets
    /// the queued ids, the list under "sk" and the mode. On failure the server's description
    /// appears in a message box.
    /// </summary>
    void OnExecuteReturn(Dbase db)
    {
        Executing = false;
        if (RpcResponseUtil.IsSuccessAll(db))
        {
            OnBtnClose();
            GameObject go = DlgMgr.Instance.ShowDlg("PlanExecuteDlg", DlgGroup.Middle);
            List<int> lstUplevels = db.QueryList<int>("sk");
            go.GetComponent<PlanExecuteDlg>().SetData(lstCourseIds, lstUplevels, ExecuteMode);
        }
        else
        {
			SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, RpcResponseUtil.Desc(db));
        }
    }

    void OnBtnJumpMain()
    {
        JumpMgr.Instance.JumpTo("0&4", true);
    }
    void OnBtnJumpCardShop()
    {
        JumpMgr.Instance.JumpTo("0&2&202", true);
    }
    void OnBtnJumpSkill()
    {
        JumpMgr.Instance.JumpTo("0&3&302", true);
    }
    /// <summary>
    /// Opens skill details only when the current course is category 7 and its skill exists;
    /// otherwise nothing happens.
    /// </summary>
    void OnBtnSkillInfo()
    {
        CourseInfo ci = ConfigMgr.Instance.GetCourseInfo(CurCid);
        if (ci == null) return;
        if (ci.category == 7)
        {
            Skill skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(ci.para);
            if (skill == null) return;
            GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle);
            DlgSkillInfo dlg = go.GetComponent<DlgSkillInfo>();
            if (dlg) dlg.SetData_ID(skill.GetSkillID(0));
        }
    }
    /// <summary>
    /// Only hides the object; the queue and lists stay as they are until the next SetData.
    /// </summary>
    void OnBtnClose()
    {
        gameObject.SetActive(false);
    }
}
