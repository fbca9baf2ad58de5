/*
 * Shows the summary after a training round. It totals the rewards and fatigue of the executed
 * course ids, shows the fatigue gauge and any skills that leveled up, and offers a way back to
 * PlanDlg. SetData must run first, because it stores the execute mode that ShowEndlessPlan reads.
 * In endless mode, once endless training is unlocked, the skip control's auto-skip starts with 5:
 * its count updates the tip through OnCountDown, and its skip callback reopens PlanDlg with
 * SetData(true), which runs the restored queue again. The again button reopens PlanDlg without
 * running anything automatically.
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

public class PlanEndTipDlg : MonoBehaviour
{
    Transform tfPropList;
    GameObject goPropItem;

    Image imgBg;
    Button btnAgain;

    GameObject goUpLevel;
    Transform tfSkillList;
    GameObject goSkillItem;


    Text txtEndlessTip;
    GameObject goFatigue;
    Slider sdFatigue;
    Button btnBack;
    SkipCtrl skipArrow;

    /// <summary>
    /// Execute mode given to SetData; ShowEndlessPlan starts the auto-skip only when it is 1.
    /// </summary>
    int ExecuteMode;
    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        tfPropList = pair.GetCtrlComponent<Transform>("tfPropList");
        goPropItem = pair.GetCtrl("goPropItem");
        imgBg = pair.GetCtrlComponent<Image>("imgBg");
        btnAgain = pair.GetCtrlComponent<Button>("btnAgain");
        btnAgain.onClick.AddListener(OnBtnAgainClick);
        goUpLevel = pair.GetCtrl("goUpLevel");
        tfSkillList = pair.GetCtrlComponent<Transform>("tfSkillList");
        goSkillItem = pair.GetCtrl("goSkillItem");

        txtEndlessTip = pair.GetCtrlComponent<Text>("txtEndlessTip");
        goFatigue = pair.GetCtrl("goFatigue");
        sdFatigue = pair.GetCtrlComponent<Slider>("sdFatigue");
        btnBack = pair.GetCtrlComponent<Button>("btnBack");
        // The back button only hides this dialog and does not reopen PlanDlg.
        btnBack.onClick.AddListener(()=> { gameObject.SetActive(false); });

        skipArrow = pair.GetCtrlComponent<SkipCtrl>("goSkip");
    }

    /// <summary>
    /// The again button shows once statistic "24" reaches 6, otherwise the back button. Rewards are
    /// summed per reward type across all course ids, so two courses each giving 10 of one type show
    /// 20. SkillExpAdd is added once per skill-exp entry, so two courses with skill exp add it
    /// twice. Fatigue costs are summed separately and added as one entry.
    /// </summary>
    public void SetData(List<int> CidList, List<int> lstUpLevel,int exeMode)
    {
        ExecuteMode = exeMode;//执行模式
        if (PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("24") >= 6)
        {
            btnAgain.gameObject.SetActive(true);
            btnBack.gameObject.SetActive(false);
        }
        else
        {
            btnAgain.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(true);
        }
        // The arrow is hidden first; ShowEndlessPlan starts it again only in endless mode.
        skipArrow.HideArrow();

        Dictionary<int, int> dict = new Dictionary<int, int>();
        CourseInfo info = null;
        List<RewardInfo> summaryRewards;
        int rewardType;
        int CourseReward = 0;
        int cfatigue = 0;//总体疲劳度
        for (int i = 0; i < CidList.Count; i++)
        {
            info = ConfigMgr.Instance.GetCourseInfo(CidList[i]);
            cfatigue += info.add_fatigue;
            CourseReward = DraroTia.Business.bnCommonHelper.GetCourseReward(PlayerMgr.Instance.Player, info);
            summaryRewards = ConfigHelper.GetRewardList(CourseReward);
            for (int j = 0; j < summaryRewards.Count; j++)
            {
                rewardType = summaryRewards[j].reward_type;
                int num = summaryRewards[j].reward_count;
                if (rewardType == BonusType.SkillExp)
                {//技能经验值加成
                    num += PlayerMgr.Instance.Player.Profile.SkillExpAdd;
                }
                if (dict.ContainsKey(rewardType))
                {
                    dict[rewardType] += num;
                }
                else
                {
                    dict.Add(rewardType, num);
                }
            }
        }
        dict.Add(BonusType.Fatigue, cfatigue);//添加体力消耗
        GameObjectUtil.ClearChildren(tfPropList);
        foreach (var each in dict)
        {
            AddItem(each.Key, each.Value);
        }
        ShowEndlessPlan();
        SetFatigue();
        // The skill-upgrade guide opens the first time any skill levels up, and is then marked
        // known so it does not open again.
        if (lstUpLevel == null || lstUpLevel.Count == 0)
        {
            goUpLevel.SetActive(false);
        }
        else
        {
            goUpLevel.SetActive(true);
            GameObjectUtil.ClearChildren(tfSkillList);
            for (int i = 0; i < lstUpLevel.Count; i++)
            {
                AddSkillItem(lstUpLevel[i]);
            }
            if(!RedPointHelper.Instance.CheckKnown("UpgradeSkill"))
            {
                GameObject goProxy = DlgMgr.Instance.ShowDlg("GuideDlg", DlgGroup.Middle);
                GuideDlg guide= goProxy.GetComponent<GuideDlg>();
                guide.SetData(3);
                RedPointHelper.Instance.SetKnown("UpgradeSkill");
            }
        }
        
    }
    /// <summary>
    /// Entries that total 0, zero fatigue included, are skipped; fatigue shows in red, everything
    /// else in green.
    /// </summary>
    void AddItem(int rewardType, int num)
    {
        if (num == 0) return;
        GameObject go = GameObjectUtil.CreateItem(goPropItem, tfPropList);
        if (go != null)
        {
            string format = string.Empty;
            if (rewardType == BonusType.Fatigue)
                format = "{0} <color=red>+{1}</color>";
            else
                format = "{0} <color=#cefbde>+{1}</color>";
            go.GetComponent<Text>().text = string.Format(format, BonusType.GetBonusName(rewardType), num);
        }
    }
    /// <summary>
    /// Shows the skill's grade as the new level and grade minus one as the old, so grade 4 reads 3
    /// to 4. An unknown id shows a not-found name and zeros.
    /// </summary>
    void AddSkillItem(int skillID)
    {
        GameObject go = GameObjectUtil.CreateItem(goSkillItem, tfSkillList);
        if (go != null)
        {
            SkillInfo info = ConfigMgr.Instance.GetSkillInfo(skillID);
            if (info != null)
            {
                RankInfo rank = ConfigMgr.Instance.GetRankInfo(info.rank);
                go.transform.Find("Name").GetComponent<Text>().text = string.Format("<color=#{0}>{1}</color>", rank.color, info.name);
                go.transform.Find("Small/val").GetComponent<Text>().text = (info.grade - 1).ToString();
                go.transform.Find("Big/val").GetComponent<Text>().text = info.grade.ToString();
                go.transform.Find("Reward/Desc").GetComponent<Text>().text = info.reward_desc;
            }
            else
            {
				go.transform.Find("Name").GetComponent<Text>().text = LanguageMgr.Instance.GetText("PLANENDTIPDLG_158", "找不到技能");
                go.transform.Find("Small/val").GetComponent<Text>().text = "0";
                go.transform.Find("Big/val").GetComponent<Text>().text = "0";
                go.transform.Find("Reward/Desc").GetComponent<Text>().text = string.Empty;
            }
        }
    }
    /// <summary>
    /// Uses the same unlock rule as PlanDlg: age 10 and statistic "24" at 15. When unlocked in mode
    /// 1, the auto-skip starts with 5 and OnCountDown fills the tip; in mode 0 the tip is cleared.
    /// </summary>
    void ShowEndlessPlan()
    {
        if (PlayerMgr.Instance.Player.Profile.Age >= 10)
        {
            var times = 15 - PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("24");//今日执行练功次数
            if (times <= 0)
            {
                if(ExecuteMode == 1)
                {
                    skipArrow.SetData_AutoSkip(OnBtnSkipArrowClick, OnCountDown, 5);
                }
                else
                {
                    txtEndlessTip.text = string.Empty;
                }
            }
            else
            {
                txtEndlessTip.text = String.Format(LanguageMgr.Instance.GetText("PLANENDTIPDLG_182", "再练功{0}轮，可开启<color=#CEFBDE>【连续练功】</color>功能"), times);
            }
        }
        else
        {
            txtEndlessTip.text = string.Empty;
        }
    }
    /// <summary>
    /// The gauge is hidden at zero fatigue. Its value is fatigue divided by the phase limit plus
    /// FatigueLimitAdd, so 30 of 120 gives 0.25. The fill turns red at or above that limit, the
    /// same point at which PlanDlg refuses to execute.
    /// </summary>
    void SetFatigue()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        if (player.Profile.Fatigue == 0)
        {
            goFatigue.SetActive(false);
        }
        else
        {
            goFatigue.SetActive(true);
        }
        PhaseInfo phase = ConfigMgr.Instance.GetPhaseInfo(player.Profile.Phase);
        int max = (phase.fatigue_limit + player.Profile.FatigueLimitAdd);
        sdFatigue.value = player.Profile.Fatigue * 1.0f / max;
        if (player.Profile.Fatigue >= max)
        {
            sdFatigue.fillRect.GetComponent<Image>().color = Color.red;
        }
        else
        {
            sdFatigue.fillRect.GetComponent<Image>().color = Color.white;
        }
        sdFatigue.transform.Find("progressTxt").GetComponent<Text>().text = string.Format("{0} / {1}", player.Profile.Fatigue, max);
    }
    //倒计时
    void OnCountDown(int time)
    {
        txtEndlessTip.text = string.Format(LanguageMgr.Instance.GetText("PLANENDTIPDLG_210", "<color=#FFF773FF><size=40>{0}</size></color> 秒后开始下一轮练功"), time);
    }
    void OnBtnAgainClick()
    {
        Continue(false);
    }
    void OnBtnSkipArrowClick()
    {
        Continue(true);
    }
    /// <summary>
    /// Hides this dialog and reopens PlanDlg. With auto true, PlanDlg runs the restored queue in
    /// endless mode, so endless training carries on only through the skip callback.
    /// </summary>
    void Continue(bool auto = false)
    {
        gameObject.SetActive(false);
        GameObject go = DlgMgr.Instance.ShowDlg("PlanDlg", DlgGroup.Middle);
        if (go != null)
        {
            go.GetComponent<PlanDlg>().SetData(auto);
        }
    }
}
