/*
 * Shows one row of the announcement list. SetData computes the remaining lifetime as receive time
 * plus duration hours minus now, and hides the row when that is negative. Otherwise ShowInfo picks
 * the read or unread subtree, fills its title and time-left label, and shows a gift icon while the
 * reward is unclaimed. Clicking the row passes the notice id to the supplied callback.
 */
using DraroTia;
using Swift;
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 公告列表单元,
/// </summary>
public class NoticeItemCtrl : MonoBehaviour
{
    private GameObject goRead;
    private GameObject goUnread;
    private GameObject goGift;

    private Text txtTitle;
    private Text txtLimit;
    private Button btnRead;

    private TimeSpan restTime;

    public Action<int> OnItemEvent;

    private int id;

    private void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        goRead = pair.GetCtrl("goRead");
        goUnread = pair.GetCtrl("goUnread");
        goGift = pair.GetCtrl("goGift");

        btnRead = GetComponent<Button>();
        btnRead.onClick.AddListener(OnBtnRead);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(NoticeData data, Action<int> OnItemClick)
    {
        OnItemEvent = OnItemClick;

        this.id = data.id;

        // Example: received at 10:00 with a duration of 48 hours, viewed at 12:00 the next day,
        // this gives 22 hours left.
        restTime = TimeUtil.GetDateTime(data.receiveTime)
                                + TimeSpan.FromHours(data.duration) - DateTime.Now;

        // An expired row is only deactivated; the caller still owns it.
        if (restTime.Ticks < 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            ShowInfo(data);
        }
    }

    private void ShowInfo(NoticeData data)
    {
        GameObject goRoot = data.isRead ? goRead : goUnread;

        goRead.SetActive(data.isRead);
        goUnread.SetActive(!data.isRead);

        // The label references are looked up again under whichever subtree is active, so they
        // follow the read state.
        txtLimit = goRoot.transform.Find("Limit").GetComponent<Text>();
        txtTitle = goRoot.transform.Find("Title").GetComponent<Text>();

        txtTitle.text = data.title;

        // Only the largest nonzero unit is shown. With 22 hours left, Days is 0 and Hours is 22,
        // so the label shows 22 hours.
        if (restTime.Days > 0)
        {
            txtLimit.text = string.Format(LanguageMgr.Instance.GetText
                ("NOTICEITEMCTRL_58", "剩余{0}天"), restTime.Days.ToString());
        }
        else if (restTime.Hours > 0)
        {
            txtLimit.text = string.Format(LanguageMgr.Instance.GetText
                ("NOTICEITEMCTRL_60", "剩余{0}小时"), restTime.Hours.ToString());
        }
        else if (restTime.Minutes > 5)
        {
            txtLimit.text = string.Format(LanguageMgr.Instance.GetText
                ("NOTICEITEMCTRL_62", "剩余{0}分钟"), restTime.Minutes.ToString());
        }
        else
        {
            txtLimit.text = LanguageMgr.Instance.GetText("NOTICEITEMCTRL_64", "即将过期");
        }

        // The gift icon stays visible until the reward is claimed.
        goGift.SetActive(!data.isGet);
    }

    private void OnBtnRead()
    {
        // A row with no callback ignores clicks.
        if (OnItemEvent == null)
            return;

        OnItemEvent(id);
    }
}
