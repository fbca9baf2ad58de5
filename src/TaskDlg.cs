/*
 * Shows the task list with two tabs, daily tasks (task_type 1) and main tasks (task_type 3). Both
 * are built from the player profile's TaskList, where the index is the task id and the value is
 * its state: 1 means it can be claimed and 2 means already claimed. SetData creates every item
 * once, and the tab toggles only hide the items of the other type through SetFilter. SetFilter
 * also switches between a countdown for the daily refresh and the main-task progress bar. Receive
 * claims one task through an asynchronous server request and removes its item when the profile
 * shows it claimed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DraroTia.Business;
using DraroTia;
using Game;
using Swift.Server;
using Swift;
using Game.Config;
using Swift.Lib;

public class TaskDlg : MonoBehaviour
{
    Transform tfContainer;
    GameObject goItem;

    Button btnBack;

    Slider sdPro;
    Text txtPro;
    Text txtCD;

    Toggle tgDaily;
    Toggle tgMain;

    GameObject goMainRedpoint;

    /// <summary>
    /// At most this many main-task rows are created; daily tasks have no limit.
    /// </summary>
    const int LINESINVIEW = 30;

    /// <summary>
    /// The items currently under tfContainer, kept so SetFilter and Receive can reach them without
    /// searching the hierarchy.
    /// </summary>
    List<TaskItemCtrl> lstItems;

    void Awake()
    {
        lstItems = new List<TaskItemCtrl>();

        UICtrlPair uic = GetComponent<UICtrlPair>();
        tfContainer = uic.GetCtrlComponent<Transform>("tfContainer");
        goItem = uic.GetCtrl("goItem");

        sdPro = uic.GetCtrlComponent<Slider>("pro");
        txtPro = uic.GetCtrlComponent<Text>("txtpro");
        txtCD = uic.GetCtrlComponent<Text>("lefttime");

        tgDaily = uic.GetCtrlComponent<Toggle>("tgdaily");
        tgDaily.onValueChanged.AddListener(this.OntgDailyClick);

        tgMain = uic.GetCtrlComponent<Toggle>("tgmain");
        tgMain.onValueChanged.AddListener(this.OntgMainClick);

        btnBack = uic.GetCtrlComponent<Button>("BackBtn");
        btnBack.onClick.AddListener(this.OnBtnBack);
        goMainRedpoint = tgMain.transform.Find("red").gameObject;

        // Registers this dialog with the red point and jump managers, so the two jump ids open the
        // daily or the main tab directly.
        RedPointMgr.Instance.Register("TaskDlg", this.transform);

        this.JumpRegister();
    }

    void JumpRegister()
    {
        JumpMgr.Instance.Register(30501, this.OnBtnDaily);
        JumpMgr.Instance.Register(30502, this.OnBtnMain);
    }

    /// <summary>
    /// Rebuilds all items from the profile. Claimed main tasks are skipped completely, while
    /// claimed daily tasks stay and sort to the bottom. Task ids missing from config raise a tip
    /// message and are skipped. The tab that opens is the main tab only when main has a claimable
    /// task and daily has none; otherwise daily opens.
    /// </summary>
    public void SetData()
    {
        int key;
        int value;

        int toggleindex = 1;
        bool hasOfferDaily = false;
        bool hasOfferMain = false;

        List<KeyValuePair<int, int>> daily = new List<KeyValuePair<int, int>>();
        List<KeyValuePair<int, int>> main = new List<KeyValuePair<int, int>>();

        TaskInfo taskInfo = null;
        PlayerProfile pp = PlayerMgr.Instance.Player.Profile;
        for (int i = 0; i < pp.TaskList.Length; i++)
        {
            key = i;
            value = pp.TaskList[i];

            taskInfo = ConfigMgr.Instance.GetTaskInfo(key);
            if (taskInfo == null)
            {
                MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("TASKDLG_70", "找不到id={0}"), key));
                continue;
            }

            //过滤掉所有已领取的层层任务
            if (taskInfo.task_type == 3 && value == 2)
            {
                continue;
            }

            if (taskInfo.task_type == 3 && value == 1)
            {
                hasOfferMain = true;
            }
            if (taskInfo.task_type == 1 && value == 1)
            {
                hasOfferDaily = true;
            }

            if (taskInfo.task_type == 3)
            {
                main.Add(new KeyValuePair<int, int>(key, value));
            }
            if (taskInfo.task_type == 1)
            {
                daily.Add(new KeyValuePair<int, int>(key, value));
            }
        }
        if (hasOfferDaily != hasOfferMain)
        {
            toggleindex = hasOfferMain ? 3 : 1;
        }

        daily.Sort(Sort);
        main.Sort(Sort);

        GameObjectUtil.ClearChildren(tfContainer);
        lstItems.Clear();

        // Main items are created before daily ones, so both groups keep their own sorted order
        // inside the shared container.
        int rowsInView = System.Math.Min(LINESINVIEW, main.Count);
        for (int i = 0; i < rowsInView; i++)
        {
            GameObject item = GameObjectUtil.CreateItem(goItem, tfContainer);
            if (item != null)
            {
                TaskItemCtrl itemCtrl = item.GetComponent<TaskItemCtrl>();
                itemCtrl.SetData(main[i].Key, main[i].Value, this.Receive);
                lstItems.Add(itemCtrl);
            }
        }
        for (int i = 0; i < daily.Count; i++)
        {
            GameObject item = GameObjectUtil.CreateItem(goItem, tfContainer);
            if (item != null)
            {
                TaskItemCtrl itemCtrl = item.GetComponent<TaskItemCtrl>();
                itemCtrl.SetData(daily[i].Key, daily[i].Value, this.Receive);
                lstItems.Add(itemCtrl);
            }
        }

        // Scrolls the list back to the top after the rebuild.
        Vector2 pos = tfContainer.localPosition;
        pos.y = 0;
        tfContainer.localPosition = pos;

        if (!hasOfferDaily && hasOfferMain)
        {
            // Setting isOn on a toggle that is already on does not raise onValueChanged, so the
            // filter is applied directly in that case.
            if (tgMain.isOn)
            {
                SetFilter(3);
            }
            else
            {
                tgMain.isOn = true;
            }
        }
        else
        {
            if (tgDaily.isOn)
            {
                SetFilter(1);
            }
            else
            {
                tgDaily.isOn = true;
            }
        }

        goMainRedpoint.SetActive(false);
        RedPointMgr.Instance.Perform("TaskDlg");
    }

    /// <summary>
    /// Shows only the items whose config task_type equals tasktype. An item whose config is missing
    /// keeps its current visibility. The daily tab shows a countdown to the next 8:00 refresh; any
    /// other type shows the claimed-task progress instead.
    /// </summary>
    void SetFilter(int tasktype)
    {
        TaskInfo taskInfo = null;

        for (int i = 0; i < lstItems.Count; i++)
        {
            taskInfo = ConfigMgr.Instance.GetTaskInfo(lstItems[i].TaskID);
            if (taskInfo != null)
            {
                lstItems[i].gameObject.SetActive(taskInfo.task_type == tasktype);
            }
        }
        sdPro.gameObject.SetActive(tasktype == 3);
        txtCD.gameObject.SetActive(tasktype == 1);

        if (tasktype == 1)
        {
            long fresh;
            // Times are in milliseconds. If the hour of day is already 8 or later, the target is
            // 8:00 the next day; otherwise it is 8:00 today. For example, at 10:00 the target is
            // the zero time plus 32 hours.
            if (TimeUtil.GetHourOfDay(TimeUtil.GetTime()) >= 8)
            {
                fresh = TimeUtil.GetZeroTime(TimeUtil.GetTime()) + 24 * 3600 * 1000 + 8 * 3600 * 1000;
            }
            else
            {
                fresh = TimeUtil.GetZeroTime(TimeUtil.GetTime()) + 8 * 3600 * 1000;
            }

            CountDownCtrl cd = GetComponent<CountDownCtrl>();
            cd.SetData(fresh,
                (long t) =>
                {
                    txtCD.text = string.Format(LanguageMgr.Instance.GetText("TASKDLG_160", "刷新时间：{0}"), DlgHelper.GetTimeDesc(t));
                },
                () =>
                {
                    cd.Stop();
                    SetData();
                });
        }
        else
        {
            SetPro();
        }
    }

    /// <summary>
    /// Orders claimable tasks (state 1) first, then state 0, and claimed tasks (state 2) last. Ties
    /// are broken by the config sort field and then by id, both ascending. Both keys must have a
    /// task config, because x and y are read without a null check.
    /// </summary>
    int Sort(KeyValuePair<int, int> a, KeyValuePair<int, int> b)
    {
        if (b.Value != a.Value)
        {
            if (b.Value == 2)
            {
                return -1;
            }
            if (a.Value == 2)
            {
                return 1;
            }
        }

        int result = b.Value.CompareTo(a.Value);
        if (result == 0)
        {
            TaskInfo x = ConfigMgr.Instance.GetTaskInfo(a.Key);
            TaskInfo y = ConfigMgr.Instance.GetTaskInfo(b.Key);
            result = x.sort.CompareTo(y.sort);
            if (result == 0)
            {
                result = x.id.CompareTo(y.id);
            }
        }

        return result;
    }

    /// <summary>
    /// Counts every configured task except daily ones, with claimed ones counted as done. For
    /// example, 3 claimed out of 12 sets the slider to 0.25 and the text to "3 / 12". With no such
    /// tasks, it shows 0 / 0.
    /// </summary>
    void SetPro()
    {
        int total = 0;
        int all = 0;

        PlayerProfile pp = PlayerMgr.Instance.Player.Profile;
        TaskInfo taskInfo = null;
        for (int i = 0; i < pp.TaskList.Length; i++)
        {
            taskInfo = ConfigMgr.Instance.GetTaskInfo(i);
            if (taskInfo == null || taskInfo.task_type == 1)
            {
                continue;
            }

            if (pp.TaskList[i] == 2)
            {
                total++;
            }
            all++;
        }
        if (all > 0)
        {
            sdPro.value = (total * 1.0f) / (all * 1.0f);
            txtPro.text = string.Format("{0} / {1}", total, all);
        }
        else
        {
            sdPro.value = 0;
            txtPro.text = string.Format("{0} / {1}", 0, 0);
        }
    }

    /// <summary>
    /// Toggles also fire with false when they are switched off, so only the true call applies a
    /// filter.
    /// </summary>
    void OntgMainClick(bool val)
    {
        if (val)
        {
            SetFilter(3);
        }
    }
    void OnBtnMain()
    {
        tgDaily.isOn = false;
        tgMain.isOn = true;
    }
    void OntgDailyClick(bool val)
    {
        if (val)
        {
            SetFilter(1);
        }
    }
    void OnBtnDaily()
    {
        tgDaily.isOn = true;
        tgMain.isOn = false;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sends request 3300 with the task id. The item is removed only if the profile reports state 2
    /// after a successful response. In that case the item is taken out of lstItems and destroyed,
    /// progress is recounted, and its rewards are shown as a tip. A failed response shows the
    /// server's description and keeps the item.
    /// </summary>
    void Receive(TaskItemCtrl ctrl)
    {
        int taskid = ctrl.TaskID;
        Dbase args = new Dbase();
        args.Add("taskid", taskid);
        GameSession.Instance.SendAsyn(3300, args,
            delegate (Dbase response)
            {
                if (RpcResponseUtil.IsSuccessAll(response))
                {
                    if (PlayerMgr.Instance.Player.Profile.GetTaskState(taskid) == 2)
                    {
                        lstItems.Remove(ctrl);
                        GameObject.Destroy(ctrl.gameObject);

                        SetPro();

                        MsgBoxMgr.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(ctrl.RewardList));
                    }
                }
                else
                {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(response));
                }
            },
            true);
    }

    void OnBtnBack()
    {
        this.gameObject.SetActive(false);
    }
}
