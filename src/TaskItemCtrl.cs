/*
 * Displays one task row with its description, progress bar, state-dependent buttons and the reward
 * items it grants. SetData stores the task id, state and receive callback and draws everything
 * from the task config. SetState redraws only the state part. State 0 reads live progress from the
 * player's statistics, state 1 offers the receive button, whose click passes this row to the
 * caller, and state 2 shows the claimed label. The rewards built for display are kept and exposed
 * through RewardList.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Swift.Lib;
using Game.Config;
using UnityEngine.EventSystems;

public class TaskItemCtrl : MonoBehaviour
{
    #region ctrls
    Text txtName;
    Slider sdExp;
    Text txtProgress;
    Button btnInComplete;
    Button btnReceive;
    Transform tfRewardList;
    Button btnGo;
    #endregion
    int taskid;
    /// <summary>
    /// ShowState reads 0 as in progress, 1 as complete and claimable, and 2 as claimed; any other
    /// value leaves the widgets unchanged.
    /// </summary>
    int state;
    /// <summary>
    /// Set while drawing state 0 and read by OnBtnGo.
    /// </summary>
    int routeId;

    Action<TaskItemCtrl> OnReceive;
    public int TaskID
    {
        get { return taskid; }
    }

    /// <summary>
    /// ShowReward rebuilds this list in place instead of replacing it, so a reference taken from
    /// RewardList sees later rebuilds.
    /// </summary>
    List<Dbase> lstBonus;
    public List<Dbase> RewardList
    {
        get { return lstBonus; }
    }

    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        txtName = pair.GetCtrlComponent<Text>("taskname");
        sdExp = pair.GetCtrlComponent<Slider>("exp");
        txtProgress = pair.GetCtrlComponent<Text>("txtprogress");
        btnInComplete = pair.GetCtrlComponent<Button>("btnincomplete");
        btnReceive = pair.GetCtrlComponent<Button>("btnreceive");
        tfRewardList = pair.GetCtrlComponent<Transform>("rewardlist");
        btnGo = pair.GetCtrlComponent<Button>("btngo");
        btnReceive.onClick.AddListener(OnBtnReceive);
        btnInComplete.onClick.AddListener(OnBtnInComplete);
        btnGo.onClick.AddListener(OnBtnGo);
        lstBonus = new List<Dbase>();
    }

    public void SetData(int tid, int st, Action<TaskItemCtrl> ReceiveEvent)
    {
        taskid = tid;
        state = st;
        OnReceive = ReceiveEvent;
        ShowInfo();
    }

    public void SetState(int st)
    {
        state = st;
        ShowState(state);
    }
    #region
    void ShowInfo()
    {
        // Task info is used without a null test, so the task id must exist in config.
        var info = Game.Config.ConfigMgr.Instance.GetTaskInfo(taskid);
        txtName.text = info.task_desc;
        ShowState(state);
        ShowReward(info.reward_id);
    }

    void ShowState(int task_state)
    {
        switch (task_state)
        {
            case 0:
                {
                    var info = Game.Config.ConfigMgr.Instance.GetTaskInfo(taskid);
                    // Progress is the player statistic whose key is the task's effect_para as
                    // text.
                    int count = PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData(info.effect_para.ToString());
                    txtProgress.text = string.Format("{0} / {1}", count, info.task_require);
                    // Example: 3 of 10 gives 0.3; multiplying by 1.0f avoids the integer division
                    // that would give 0.
                    sdExp.value = count * 1.0f / info.task_require;
                    routeId = info.route;
                    // A route of 0 shows the incomplete button, which only shows a tip; any other
                    // route shows Go, which jumps to that route's dialog.
                    if (routeId == 0)
                    {
                        btnInComplete.gameObject.SetActive(true);
                        btnGo.gameObject.SetActive(false);
                    }
                    else
                    {
                        btnInComplete.gameObject.SetActive(false);
                        btnGo.gameObject.SetActive(true);
                    }
                    btnReceive.gameObject.SetActive(false);
                }
                break;
            case 1:
                txtProgress.text = LanguageMgr.Instance.GetText("TASKITEMCTRL_89", "完成");
                sdExp.value = 1;
                btnInComplete.gameObject.SetActive(false);
                btnGo.gameObject.SetActive(false);
                btnReceive.gameObject.SetActive(true);
                break;
            case 2:
                txtProgress.text = LanguageMgr.Instance.GetText("TASKITEMCTRL_97", "已领取");
                sdExp.value = 1;
                btnInComplete.gameObject.SetActive(false);
                btnGo.gameObject.SetActive(false);
                btnReceive.gameObject.SetActive(false);
                break;
        }
    }

    void ShowReward(int rewardID)
    {
        // Old reward items are removed first, so repeated SetData calls do not stack them.
        GameObjectUtil.ClearChildren(tfRewardList);
        var rewardList = ConfigHelper.GetRewardList(rewardID);
        if (rewardList.Count > 0)
        {
            lstBonus.Clear();
            RewardInfo reward = null;
            GameObject goItem;
            BonusCtrl ctrl;
            Dbase bonus;
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
            for (int i = 0; i < rewardList.Count; ++i)
            {
                reward = rewardList[i];
                goItem = GameObjectUtil.CreateItem(prefab, tfRewardList);
                // Reward icons are drawn at 80% size.
                goItem.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                if (goItem != null)
                {
                    ctrl = goItem.GetComponent<BonusCtrl>();
                    // Each config reward becomes a bonus record, which is kept for RewardList and
                    // handed to the item for display.
                    bonus = BonusUtil.BuildBonus(reward.reward_type, reward.reward_count, reward.reward_result_id);
                    lstBonus.Add(bonus);
                    ctrl.SetData(bonus);
                }
            }
        }
    }
    #endregion

    #region unity
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion

    #region
    void OnBtnReceive()
    {
        if (OnReceive == null)
        {
            return;
        }
        OnReceive(this);
    }

    void OnBtnInComplete()
    {
        Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("TASKITEMCTRL_149", "该任务尚未完成"));
    }
    void OnBtnGo()
    {
        // routeId holds whatever the last state-0 draw stored; the route config supplies the
        // dialog name to jump to.
        string route = ConfigMgr.Instance.GetRouteTypeInfo(routeId).route_Dlg;
        JumpMgr.Instance.JumpTo(route, true);
    }
    #endregion
}
