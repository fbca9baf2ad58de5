/*
 * Trial challenge dialog. Awake binds controls by name and wires the buttons, SetData stores the
 * cell and trial ids, and ShowInfo builds rewards, requirement labels and category icons from the
 * trial config. RefreshState, which also runs on every skill change, compares the chosen skills
 * with the requirements and enables confirming only when they are met. Confirming sends the choice
 * to the server and redraws through ShowInfo, and a daily limit of five passes is checked before
 * sending and shown in the remaining-times label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Swift.Server.Client;

/// <summary>
/// 新手任务界面
/// </summary>
public class TrialDlg : MonoBehaviour
{
    /// <summary>
    /// Most of these serialized references are reassigned in Awake from the UICtrlPair, so the
    /// lookup names there take precedence over Inspector values.
    /// </summary>
    [SerializeField]
    private Text      titleTxt;
    [SerializeField]
    private Text      descTxt;

    [SerializeField]
    private GameObject bonusPrefab;
    [SerializeField]
    private Transform bonusContent;

    [SerializeField]
    private TrialSkillPanel skillPanel;

    [SerializeField]
    private Text      qualityTxt;
    [SerializeField]
    private Image     quality;

    [SerializeField]
    private GameObject prop2;

    [SerializeField]
    private GameObject prop3;

    [SerializeField]
    private Text      probTxt2;
    [SerializeField]
    private Text      probTxt3;
    [SerializeField]
    private Image     qualityCheck;
    [SerializeField]
    private Image     probCheck2;
    [SerializeField]
    private Image     probCheck3;

    [SerializeField]
    private GameObject categoryPrefab;
    [SerializeField]
    private Transform categoryContent;

    [SerializeField]
    private Button    confirmBtn;

    [SerializeField]
    private GameObject completeOb;



    [SerializeField] private Button btnGift;
    [SerializeField] private Button btnInfo;
    [SerializeField] private Text txtTimes;

    [SerializeField]
    private GameObject goRefreshTime;

    /// <summary>
    /// Maps a category's index in info.Categories to the check mark on its icon; ShowInfo rebuilds
    /// it and RefreshState reads it, so both must work from the same info.
    /// </summary>
    private Dictionary<int, Image> catCheckDic = new Dictionary<int, Image>();

    /// <summary>
    /// Config for trialId loaded by ShowInfo; while it is null the details stay hidden and
    /// RefreshState does nothing.
    /// </summary>
    private Game.Config.TrialInfo info;
    private int trialId;
    /// <summary>
    /// Used as a string key into the player's Cells profile; ShowInfo closes the dialog when that
    /// entry is zero.
    /// </summary>
    private int cellId;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        titleTxt = pair.GetCtrlComponent<Text>("TitleTxt");
        descTxt = pair.GetCtrlComponent<Text>("descTxt");
        bonusContent = pair.GetCtrlComponent<Transform>("BonusLst");
        skillPanel = pair.GetCtrlComponent<TrialSkillPanel>("Skill");
        quality = pair.GetCtrlComponent<Image>("Quality");
        qualityTxt = pair.GetCtrlComponent<Text>("QualityTxt");
        qualityCheck = pair.GetCtrlComponent<Image>("QualityCheck");
        probCheck2 = pair.GetCtrlComponent<Image>("ProbCheck2");
        probCheck3 = pair.GetCtrlComponent<Image>("ProbCheck3");
        prop2 = pair.GetCtrl("Prob2");
        prop3 = pair.GetCtrl("Prob3");
        probTxt2 = pair.GetCtrlComponent<Text>("ProbTxt2");
        probTxt3 = pair.GetCtrlComponent<Text>("ProbTxt3");
        categoryPrefab = pair.GetCtrl("CategoryItem");
        categoryContent = pair.GetCtrlComponent<Transform>("CategoryLst");

        completeOb = pair.GetCtrl("Complete");

        txtTimes = pair.GetCtrlComponent<Text>("txtTimes");
        btnInfo = pair.GetCtrlComponent<Button>("InfoBtn");

        btnInfo.onClick.AddListener(OnBtnInfo);
        skillPanel.onSkillChanged = RefreshState;
        confirmBtn = pair.GetCtrlComponent<Button>("ConfirmBtn");
        confirmBtn.onClick.AddListener(()=>
        {
            // Statistic "31" holds the day's pass count, the same value ShowChallengeTimes shows;
            // at five or more the request is not sent.
            if(PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("31")>= 5)
            {
                MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TRIALDLG_74", "每日过关不能超过5次，上午8点刷新！"));
            }
            else
            {
                Swift.Lib.Dbase data = new Swift.Lib.Dbase();
                // Request fields for code 3750: type 3, the cell and trial ids, and the skills
                // chosen in the panel.
                data.Add("type", 3);
                data.Add("cid", cellId);
                data.Add("tid", trialId);
                data.Add("skills", skillPanel.Skills);
                GameSession.Instance.SendAsyn(3750, data, delegate (Swift.Lib.Dbase res)
                {
                    // On failure the server's description is shown and the panel is left as it
                    // was.
                    if (!Swift.Server.RpcResponseUtil.IsSuccessAll(res))
                    {
                        MsgBoxMgr.Instance.ShowTipMessage(Swift.Server.RpcResponseUtil.Desc(res));
                        return;
                    }

                    List<Swift.Lib.Dbase> bonusLst = res.QueryList<Swift.Lib.Dbase>("bonusLst");
                    // The reward dialog opens only when the reply lists rewards.
                    if (bonusLst.Count > 0)
                    {
                        GameObject obj = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle);
                        BonusDlg bonusDlg = obj.GetComponent<BonusDlg>();
                        bonusDlg.SetData(bonusLst, string.Empty, false);
                    }

                    // Resetting the skill panel and calling ShowInfo redraws everything, and
                    // ShowInfo closes the dialog if the cell entry is now zero.
                    skillPanel.SetData();
                    ShowInfo();

                    // The pass tip reads its rewards from config, not from the reply.
                    ShowPassTip();

                    // Sets the known flag once; later passes find it already set.
                    if (!RedPointHelper.Instance.CheckKnown("TrialKnown"))
                    {
                        RedPointHelper.Instance.SetKnown("TrialKnown");
                    }
                }, true, 4000L, false);
            }
        });
        // Clear resets the skill panel and redraws without contacting the server.
        pair.GetCtrlComponent<Button>("ClearBtn").onClick.AddListener(() =>
        {
            skillPanel.SetData();
            ShowInfo();
        });
        pair.GetCtrlComponent<Button>("BackBtn").onClick.AddListener(() =>
        {
            // Back deactivates rather than destroys, so the instance and its listeners survive for
            // reuse.
            gameObject.SetActive(false);
        });

        //礼包
        btnGift = pair.GetCtrlComponent<Button>("btnGift");
        btnGift.onClick.AddListener(OnBtnGift);

        //排名
        pair.GetCtrlComponent<Button>("btnRank").onClick.AddListener(() =>
        {
            MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TRIALDLG_118", "暂未开放"));
        });

        // Registered under the same key that ShowInfo later passes to Perform.
        RedPointMgr.Instance.Register("TrialDlg", transform);

        goRefreshTime = pair.GetCtrl("goRefreshTime"); 
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="tid"></param>
    public void SetData(int cid, int tid)
    {
        // A zero trial id is rejected with a tip before any state changes, so the previous ids
        // stay in place.
        if (tid == 0)
        {
            MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "奇遇id错误！"));
            return;
        }
        cellId = cid;
        trialId = tid;
        ShowInfo();
    }

    private void ShowInfo()
    {
        // A zero entry for this cell closes the dialog before any config is read.
        if (PlayerMgr.Instance.Player.Profile.Cells.QueryInt(cellId.ToString()) == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        info = Game.Config.ConfigMgr.Instance.GetTrialInfo(trialId);
        // The complete marker shows exactly when no config exists for this trial id.
        completeOb.SetActive(null == info);

        if (info == null)
        {
            return;
        }

        titleTxt.text = info.name;

        // Old reward items are cleared first so repeated calls do not stack them.
        GameObjectUtil.ClearChildren(bonusContent);
        List<Game.Config.RewardInfo> rewards = Game.Config.ConfigHelper.GetRewardList(info.reward_id);
        for (int i = 0; i < rewards.Count; i++)
        {
            var configReward = rewards[i];

            // Each reward item is loaded through DlgMgr without entering its cache, and a missing
            // prefab skips that reward.
            var goItem = DlgMgr.Instance.LoadDlg("Ctrl/BonusItem", bonusContent);
            if (goItem == null)
                continue;
            BonusCtrl ctrl = goItem.GetComponent<BonusCtrl>();

            var dbReward = BonusUtil.BuildBonus(configReward.reward_type, configReward.reward_count, configReward.reward_result_id);
            
            ctrl.SetData(dbReward);
        }

        prop2.SetActive(info.require_probability_2 > 0);
        prop3.SetActive(info.require_probability_3 > 0);
        // Probabilities are stored in hundredths of a percent: 1250 shows as 12.50%.
        probTxt2.text = string.Format("{0:F2}%", (float)info.require_probability_2 / 100f);
        probTxt3.text = string.Format("{0:F2}%", (float)info.require_probability_3 / 100f);
        quality.sprite = IconMgr.GetRankIcon(info.require_rank.ToString());
        // The check dictionary is rebuilt with the icons, so index i refers to the icon created
        // for info.Categories[i].
        catCheckDic.Clear();
        GameObjectUtil.ClearChildren(categoryContent);
        for (int i = 0; i < info.Categories.Count; i++)
        {
            GameObject go1 = GameObjectUtil.CreateItem(categoryPrefab, categoryContent);
            go1.GetComponent<Image>().sprite = IconMgr.GetTrial(info.Categories[i].ToString());
            Image check = go1.GetComponent<UICtrlPair>().GetCtrlComponent<Image>("Check");
            catCheckDic[i] = check;
        }
        // RefreshState needs the freshly built check marks, so it runs after the category loop.
        RefreshState();
        RedPointMgr.Instance.Perform("TrialDlg", null);

        ShowChallengeTimes();
    }



    /// <summary>
    /// 显示挑战次数
    /// </summary>
    private void ShowChallengeTimes()
    {
        int times = PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("31");//当前挑战次数
        // Remaining passes are five minus the count; e.g. 3 used shows 2/5, while 5 or more used
        // shows the value in red along with the refresh-time hint.
        times = 5 - times;
        if (times > 0)
        {
            txtTimes.text = string.Format(LanguageMgr.Instance.GetText("TRIALDLG_189", "今日剩余过关次数{0}/5"),times);
            goRefreshTime.SetActive(false);
        }
        else
        {
            txtTimes.text = string.Format(LanguageMgr.Instance.GetText("TRIALDLG_194", "今日剩余过关次数<color=red>{0}</color>/5"), times);
            goRefreshTime.SetActive(true);
        }
    }

    private void RefreshState()
    {
        if (info == null)
        {
            return;
        }
        int rank;
        int prop2;
        int prop3;
        List<int> categorys;
        // Besides the overall verdict, the checker returns the achieved rank, both probability
        // values and the matched categories through out parameters.
        bool canchallenge = DraroTia.Business.bnCommonHelper.CheckTrial(info, skillPanel.Skills, out rank, out prop2, out prop3, out categorys);

        // Red points 4031, 4032 and 4033 are set from whether skill slots 0, 1 and 2 are empty (id
        // 0).
        RedPointMgr.Instance.SetComp(Game.Config.ConfigMgr.Instance.GetRedPointInfo(4031), skillPanel.Skills[0] == 0);
        RedPointMgr.Instance.SetComp(Game.Config.ConfigMgr.Instance.GetRedPointInfo(4032), skillPanel.Skills[1] == 0);
        RedPointMgr.Instance.SetComp(Game.Config.ConfigMgr.Instance.GetRedPointInfo(4033), skillPanel.Skills[2] == 0);

        qualityCheck.gameObject.SetActive(rank >= info.require_rank_num);
        probCheck2.gameObject.SetActive(prop2 >= info.require_probability_2);
        probCheck3.gameObject.SetActive(prop3 >= info.require_probability_3);
        qualityTxt.text = string.Format("{0}/{1}", rank, info.require_rank_num);

        // Matched categories are removed as they are found, so a category required twice needs two
        // matches; e.g. requirements [1,1] with matches [1] check only the first icon.
        for(int i=0;i< info.Categories.Count; i++)
        {
            if(categorys.Contains(info.Categories[i]))
            {
                catCheckDic[i].gameObject.SetActive(true);
                categorys.Remove(info.Categories[i]);
            }
            else
            {
                catCheckDic[i].gameObject.SetActive(false);
            }
        }


        // Instead of changing interactable, the button's image stops receiving raycasts and turns
        // gray when the requirements are unmet.
        confirmBtn.image.raycastTarget = canchallenge;
        confirmBtn.image.color = canchallenge? Color.white : Color.gray;

        TweenScale scale = confirmBtn.GetComponent<TweenScale>();
        // Resetting the scale to the tween's start value before toggling it keeps a disabled
        // button from stopping at a partial scale.
        confirmBtn.transform.localScale = scale.from;
        scale.enabled = canchallenge;
    }

    private void ShowPassTip()
    {
        // Reloads the config by trialId into a local that shadows the field.
        Game.Config.TrialInfo info = Game.Config.ConfigMgr.Instance.GetTrialInfo(trialId);
        var rewards = DraroTia.Business.bnRewardHelper.GetRewards(info.reward_id);
        int type = 0;

        for (int i = 0; i < rewards.Count; i++)
        {
            type = rewards[i].QueryInt("type");
            if(type == BonusType.AFK_GongfaPoint)
            {
                // Only the first reward of this type is reported, and its num is divided by 10000,
                // so 50000 displays as 5.
                MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("TRIALDLG_246", "心法点收益提升{0}/分"),rewards[i].QueryInt("num")/10000f));
                break;
            }
        }
    }

    /// <summary>
    /// 礼包
    /// </summary>
    private void OnBtnGift()
    {

        GameObject go = DlgMgr.Instance.ShowDlg("TaskDlg", DlgGroup.Middle);
        if (go != null)
        {
            TaskDlg dialog = go.GetComponent<TaskDlg>();
            dialog.SetData();
        }
    }

    private void OnBtnInfo()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle);
        RuleDlg ruleDlg = go.GetComponent<RuleDlg>();
        ruleDlg.SetData((int)InfoType.Info_12);
    }

    void OnTimesChanged(object oldval,object newva)
    {
       ShowChallengeTimes();
    }
}
