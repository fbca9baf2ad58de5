/*
 * Displays one activity reward threshold and classifies it as not reached, claimable or claimed
 * from the player's statistics, forwarding clicks to the callback supplied by ActivityItemCtrl;
 * the daily and weekly paths differ only in which totals, tables and claimed bitmask they read.
 */
using Game;
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Swift;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActivityRewardItem : MonoBehaviour
{
    Text txtNum;
    GameObject goIncomplete;
    GameObject goUnreceived;
    GameObject goReceived;

    Action<ActivityRewardItem> clickEvent;
    public int para;
    public int state;
    void Awake()
    {
        UICtrlPair rCtrlPair = GetComponent<UICtrlPair>();
        txtNum = rCtrlPair.GetCtrlComponent<Text>("txtNum");
        goIncomplete = rCtrlPair.GetCtrl("goIncomplete");
        goUnreceived = rCtrlPair.GetCtrl("goUnreceived");
        goReceived = rCtrlPair.GetCtrl("goReceived");

        // Clicks that arrive before SetData or SetData_Weekly assigns a callback are ignored.
        EventTriggerListener.Get(gameObject).onPointerClick.AddListener(d =>
        {
            if (clickEvent != null)
            {
                clickEvent(this);
            }
        });

        goIncomplete.SetActive(false);
        goUnreceived.SetActive(false);
        goReceived.SetActive(false);
    }

    public void SetData(int para, Action<ActivityRewardItem> clickEvent)
    {
        this.para = para;
        this.clickEvent = clickEvent;
        ShowInfo();
    }

    void ShowInfo()
    {
        // Without a callback the item is left blank and state keeps its previous value.
        if (clickEvent == null)
        {
            return;
        }
        txtNum.text = para.ToString();

        state = GetState();
        ChangeState(state);
    }

    /// <summary>
    /// Returns 0 when the daily total is below the threshold and -1 when the threshold is not in
    /// ActivityReward.lst; otherwise it tests the bit at the threshold's list position. For list
    /// [20,40,60] and para 40 the index is 1 and the mask 2, so a receive value of 3 gives 2
    /// (claimed) and 1 gives 1 (claimable).
    /// </summary>
    int GetState()
    {
        PlayerData pd = PlayerMgr.Instance.Player;
        if (pd.StatisticProfile.Activity_Daily < para)
        {
            return 0;
        }
        int index = ActivityReward.lst.IndexOf(para);
        if (index < 0)
        {
            return -1;
        }
        if ((pd.StatisticProfile.Activity_Receive_Daily & (1 << index)) == 0)
        {
            return 1;
        }
        return 2;
    }

    public void SetData_Weekly(int para, Action<ActivityRewardItem> clickEvent)
    {
        this.para = para;
        this.clickEvent = clickEvent;
        ShowInfo_Weekly();
    }

    void ShowInfo_Weekly()
    {
        if (clickEvent == null)
        {
            return;
        }
        txtNum.text = para.ToString();

        state = GetState_Weekly();
        ChangeState(state);
    }

    int GetState_Weekly()
    {
        PlayerData pd = PlayerMgr.Instance.Player;
        if (pd.StatisticProfile.Activity_Weekly < para)
        {
            return 0;
        }
        int index = ActivityReward_Weekly.lst.IndexOf(para);
        if (index < 0)
        {
            return -1;
        }
        if ((pd.StatisticProfile.Activity_Receive_Weekly & (1 << index)) == 0)
        {
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// A state of -1 hides all three markers.
    /// </summary>
    void ChangeState(int state)
    {
        goIncomplete.SetActive(state == 0);
        goUnreceived.SetActive(state == 1);
        goReceived.SetActive(state == 2);
    }
}
