/*
 * Shows the tower screen for one chapter (cid): a window of up to four stages around the player's
 * progress in that chapter, a progress bar and the daily challenge count. SetData reads the
 * chapter's progress value from the player profile and closes the screen when that value is 0, not
 * found in the chapter, or its last level. While the screen is enabled, profile listeners redraw
 * it when chapter progress or the challenge statistic changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Config;
using DraroTia;

public class TowerDlg : UnityEngine.MonoBehaviour
{
    private GameObject towerPrefab;
    private Transform towerContent;
    private Button infoBtn;
    private Button btnGift;
    private Text txtTimes;
    private Text txtAutoBat;
    private Text txtTitle;
    private GameObject goRefreshTime;
    private ProgressItemCtrl goProgress;
    private TowerItemCtrl[] stageCtrls;
    /// <summary>
    /// Number of stage controls created in Awake and the size of the window GetStages returns.
    /// </summary>
    private int stageShowCnt = 4;

    private int[] showStages;

    private int cid;
    private int stage;

    private void Awake()
    {
        var ctrlPair = GetComponent<UICtrlPair>();

        towerContent = ctrlPair.GetCtrlComponent<Transform>("Lst");
        towerPrefab = Resources.Load("Prefabs/Ctrl/TowerItem") as GameObject;

        showStages = new int[stageShowCnt];
        stageCtrls = new TowerItemCtrl[stageShowCnt];
        for (int i = 0; i < stageCtrls.Length; i++)
        {
            var item = GameObjectUtil.CreateItem(towerPrefab, towerContent);
            stageCtrls[i] = item.GetComponent<TowerItemCtrl>();
        }

        infoBtn = ctrlPair.GetCtrlComponent<Button>("InfoBtn");
        infoBtn.onClick.AddListener(delegate ()
        {
            RedPointHelper.Instance.SetKnown("TowerRuleKnown");
            SetRuleRedPoint(false);

            var go = DlgMgr.Instance.ShowDlg("RuleDlg");
            var dlg = go.GetComponent<RuleDlg>();
            dlg.SetData(RuleType.Tower);
        });
        btnGift = ctrlPair.GetCtrlComponent<Button>("btnGift");
        btnGift.onClick.AddListener(OnBtnGift);

        ctrlPair.GetCtrlComponent<Button>("RankBtn").onClick.AddListener(() => { MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TOWERDLG_53", "暂未开放")); });
        ctrlPair.GetCtrlComponent<Button>("BackBtn").onClick.AddListener(() => { gameObject.SetActive(false); });
        txtTimes = ctrlPair.GetCtrlComponent<Text>("txtTimes");
        txtAutoBat = ctrlPair.GetCtrlComponent<Text>("txtAutoBat");
        goRefreshTime = ctrlPair.GetCtrl("goRefreshTime");
        txtTitle = ctrlPair.GetCtrlComponent<Text>("txtTitle");
    }

    private void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so callbacks run only while the
        // screen is visible.
        PlayerMgr.Instance.Player.Profile.AddListener("cls", OnCellsChanged);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("103", OnTimesChanged); //挑战次数
    }

    private void OnDisable()
    {
        PlayerMgr.Instance.Player.Profile.RemoveListener("cls", OnCellsChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("103", OnTimesChanged);
    }

    private void OnTimesChanged(object oldval, object newva)
    {
        ShowChallengeTimes();
    }

    private void OnCellsChanged(object oldval, object newval)
    {
        SetData(cid);
    }

    public void SetData(int cid)
    {
        this.cid = cid;
        //获取本章节
        var cellLevels = ConfigHelper.GetCellLevels(cid);

        //1.筛选出已经通过的关卡
        stage = PlayerMgr.Instance.Player.Profile.Cells.QueryInt(cid.ToString());
        MapGridInfo map = ConfigMgr.Instance.GetMapGridInfo(cid);
        txtTitle.text = map.name;
        // A progress value of 0 closes the screen without drawing anything.
        if (stage == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        int index2; //已通关卡
        // A progress value of 1 is treated as the start, so the next level is cellLevels[0].
        // Otherwise, with cellLevels [101, 102, 103], progress 102 gives index 1 and next level
        // 103, while progress 103 or an unknown value closes the screen.
        if (stage == 1)
        {
            index2 = -1;
        }
        else
        {
            index2 = cellLevels.IndexOf(stage);
        }

        if (stage != 1)
        {
            if (index2 >= cellLevels.Count - 1 || index2 == -1)
            {
                this.gameObject.SetActive(false);
                return;
            }
        }

        var nexLevel = cellLevels[index2 + 1];  //当前关卡
        var stages = GetStages(cid);

        for (int i = 0; i < stageCtrls.Length; i++)
        {
            // Controls are filled in reverse, so control 0 gets the last stage of the window. With
            // three stages, control 0 is hidden and controls 1 to 3 show stages 2, 1 and 0.
            int stageIdx = stageCtrls.Length - 1 - i;
            stageCtrls[i].gameObject.SetActive(stageIdx < stages.Count);
            if (stageIdx >= stages.Count) continue;
            StageInfo stageInfo = stages[stageIdx];
            stageCtrls[i].SetData(stageInfo, nexLevel, cid);
        }

        ShowProgress();
        ShowChallengeTimes();
        SetRuleRedPoint(!RedPointHelper.Instance.CheckKnown("TowerRuleKnown"));
    }

    private void SetRuleRedPoint(bool active)
    {
        var red = infoBtn.transform.Find("red");
        if (red == null) return;
        red.gameObject.SetActive(active);
    }

    private void OnBtnGift()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("TaskDlg");
        if (go != null)
        {
            TaskDlg dlg = go.GetComponent<TaskDlg>();
            dlg.SetData();
        }
    }

    List<StageInfo> GetStages(int cellid)
    {
        // The window normally keeps two stages at or before the current position. curCell is the
        // 1-based position of the stage whose id equals the chapter's progress value, or 0 if none
        // matches.
        var rowNum = stageShowCnt / 2;
        var offset = 0;
        var curCell = -1;

        List<StageInfo> stageInfos = ConfigHelper.GetCellLevelInfos(cellid);
        for (int i = 0; i < stageInfos.Count; i++)
        {
            if (PlayerMgr.Instance.Player.Profile.Cells.QueryInt(cellid.ToString()) == stageInfos[i].id)
            {
                curCell = i + 1;   //本章关卡进度
                break;
            }
        }

        if (curCell < 0)
        {
            curCell = 0;
        }

        // With 10 stages and curCell 5, the offset is 3 and the window covers indices 3 to 6.
        if (curCell > rowNum)
        {
            offset = curCell - rowNum;
        }

        // Near the end, the window is pinned to the last four stages: with 10 stages and curCell
        // 9, the offset is 6, indices 6 to 9.
        if (stageInfos.Count - curCell <= rowNum)
        {
            offset = Mathf.Max(0, stageInfos.Count - stageShowCnt);
        }
        var levelList = new List<StageInfo>();
        for (int i = offset; i < Mathf.Min(stageInfos.Count, offset + stageShowCnt); i++)
        {
            levelList.Add(stageInfos[i]);
        }


        return levelList;
    }

    void ShowProgress()
    {
        if (goProgress == null)
        {
            // The progress control is loaded once and reused on later redraws.
            goProgress = DlgMgr.Instance.LoadDlg("Ctrl/ProgressItem", transform).GetComponent<ProgressItemCtrl>();
        }
        var levelList = ConfigHelper.GetCellLevels(cid);
        // A progress value not in the level list, such as the start value 1, gives an index of 0.
        var index = levelList.IndexOf(stage) + 1;  //当前关卡
        var total = levelList.Count;

        goProgress.SetData(total, index);
    }

    //次数检测
    void ShowChallengeTimes()
    {
        //获得现在的挑战次数
        var times = PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("103");
        // The remaining count is 50 minus the statistic; at 0 or below, the number is shown in red
        // and the refresh-time node appears.
        times = 50 - times;
        if (times > 0)
        {
            txtTimes.text = $"今日剩余过关次数{times}/50";
            goRefreshTime.SetActive(false);
        }
        else
        {
            txtTimes.text = $"今日剩余过关次数<color=red>{times}</color>/50";
            goRefreshTime.SetActive(true);
        }
    }
}
