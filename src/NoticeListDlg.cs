/*
 * Lists the player's notices newest first, with an unread count, and opens a notice on click. If
 * the notice was already read, saved locally and not expired, the saved copy is shown; otherwise
 * the server is asked and the reply is saved. The list is rebuilt from PlayerMgr's notice
 * container on SetData, after a bulk delete, and whenever a NoticeData sync arrives while the
 * panel is active. Bulk reward claim and bulk delete are single server requests whose replies
 * produce tip messages and, for delete, a rebuild. Awake registers the sync handler under the
 * instance id, and OnDestroy removes it with the same key.
 */
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoticeListDlg : MonoBehaviour
{
    private Text txtUnReadNum;
    private Text txtNoNotice;//无通知
    private Transform tfItemContent;
    private GameObject goNoticeItem;
    private Button btnBack;
    private Button btnGetAllRewards;
    private Button btnDeleteAllNotice;

    int unreadNum = 0;

    /// <summary>
    /// Negating DateTime.Compare reverses the order, so a notice received later sorts before an
    /// earlier one.
    /// </summary>
    private static Comparison<NoticeData> _SortFunc =
        (a, b) =>
        {
            // 降序排序
            return -DateTime.Compare(TimeUtil.GetDateTime(a.receiveTime), TimeUtil.GetDateTime(b.receiveTime));
        };
    void Awake()
    {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();
        txtUnReadNum = ctrlPair.GetCtrlComponent<Text>("txtNum");
        txtNoNotice = ctrlPair.GetCtrlComponent<Text>("txtEmpty");
        tfItemContent = ctrlPair.GetCtrlComponent<Transform>("tfContent");
        goNoticeItem = ctrlPair.GetCtrl("goItem");
        btnBack = ctrlPair.GetCtrlComponent<Button>("btnBack");
        btnGetAllRewards = ctrlPair.GetCtrlComponent<Button>("btnGet");
        btnDeleteAllNotice = ctrlPair.GetCtrlComponent<Button>("btnDelete");
        btnBack.onClick.AddListener(OnBtnBack);
        btnGetAllRewards.onClick.AddListener(OnBtnGet);
        btnDeleteAllNotice.onClick.AddListener(OnBtnDelete);

        // The key is this instance's id, so OnDestroy unregisters exactly this handler.
        IDirtyObject.RegisterSyncRoutine(DirtyType.PlayerData, this.GetInstanceID().ToString(), OnSyncPlayerData);
    }

    void OnDestroy()
    {
        IDirtyObject.UnregisterSyncRoutine(DirtyType.PlayerData, this.GetInstanceID().ToString());
    }

    void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields)
    {
        // Hidden panels skip the rebuild; SetData rebuilds everything when the panel is shown
        // again.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        // Player data syncs for other object kinds also arrive here and are ignored.
        NoticeData data = d as NoticeData;
        if (data != null)
        {
            this.SetData();
        }
    }

    public void SetData()
    {
        UpdateNotice();
    }

    void UpdateNotice()
    {
        unreadNum = 0;
        PlayerData info = PlayerMgr.Instance.Player;
        Container nContainer = info.Notice;

        // Old rows are removed and unreadNum is reset before counting, so repeated calls never
        // duplicate rows or inflate the count.
        GameObjectUtil.ClearChildren(tfItemContent);

        List<NoticeData> nlist = new List<NoticeData>();

        foreach (Entity ent in nContainer.Values)
        {
            NoticeData noticeData_o = (NoticeData)ent;
            // Notices flagged as deleted are left out of both the list and the unread count, and
            // NoticeHelper.DeleteNotice is called with their id.
            if (noticeData_o.isDelete)
            {
                NoticeHelper.DeleteNotice(noticeData_o.id);
                continue;
            }

            nlist.Add(noticeData_o);

            if (!noticeData_o.isRead)
            {
                unreadNum++;
            }
        }
        txtUnReadNum.text = unreadNum.ToString();

        // With no notices, the empty text shows and no rows are created; the count label has
        // already been set to 0.
        if (nlist.Count == 0)
        {
            txtNoNotice.gameObject.SetActive(true);
            return;
        }
        txtNoNotice.gameObject.SetActive(false);
        nlist.Sort(_SortFunc);

        for (int i = 0; i < nlist.Count; i++)
        {
            GameObject newItemGo = GameObjectUtil.CreateItem(goNoticeItem, tfItemContent);
            newItemGo.GetComponent<NoticeItemCtrl>().SetData(nlist[i], OnBtnItem);
        }
    }

    void OnBtnBack()
    {
        this.gameObject.SetActive(false);
    }

    void OnBtnItem(int id)
    {
        PlayerData info = PlayerMgr.Instance.Player;
        NoticeData noticeData = info.Notice.GetNotice_nid(id);

        // The time left before expiry is the receive time plus the duration in hours, minus now. A
        // notice received at 10:00 with duration 24 keeps a non-negative span until 10:00 the next
        // day.
        TimeSpan _ts = TimeUtil.GetDateTime(noticeData.receiveTime) + TimeSpan.FromHours(noticeData.duration) - DateTime.Now;

        // 如果已经读过并且书写了
        if (noticeData.isRead && NoticeHelper.HaveWritten(id) && _ts.Ticks >= 0)
        {
            // 展示
            GameObject dlgGo = DlgMgr.Instance.ShowDlg("NoticeInfoDlg", DlgGroup.Middle);
            NoticeInfoDlg dlg = dlgGo.GetComponent<NoticeInfoDlg>();
            dlg.SetData(NoticeHelper.ReadNoticeByLocal(id));
            return;
        }

        // Reaching here covers unread notices, notices not saved locally and expired ones; each is
        // requested from the server by id.
        Dbase _args = new Dbase();
        _args.Add("id", id);
        GameSession.Instance.SendAsyn(4501, _args, OnReadCallBack);
    }

    void OnReadCallBack(Dbase db)
    {
        if (RpcResponseUtil.IsSuccessAll(db))
        {
            // The reply is saved locally before it is shown, which lets a later click on the read
            // notice skip the request.
            NoticeHelper.WriteNotice(db);
            GameObject dlgGo = DlgMgr.Instance.ShowDlg("NoticeInfoDlg", DlgGroup.Middle);
            NoticeInfoDlg dlg = dlgGo.GetComponent<NoticeInfoDlg>();
            dlg.SetData(db);
        }
        else
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(db));
        }
    }

    void OnBtnGet()
    {
        // The request carries no arguments. "lstBonus" in the reply lists what was claimed, and an
        // empty list shows the nothing-to-claim tip.
        GameSession.Instance.SendAsyn(4504, null, (args) =>
        {
            if (RpcResponseUtil.IsSuccessAll(args))
            {
                List<Dbase> bonusList = args.QueryDbaseList("lstBonus");
                if (bonusList.Count > 0)
                {
                    SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(DraroTia.Business.bnRewardHelper.GetRewardStr(bonusList));
                }
                else
                {
                    SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("NOTICELISTDLG_154", "没有可领取的附件！"));
                }
            }
            else
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, RpcResponseUtil.Desc(args));
            }
        });
    }

    void OnBtnDelete()
    {
        GameSession.Instance.SendAsyn(4505, null, (args) =>
        {
            if (RpcResponseUtil.IsSuccessAll(args))
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("NOTICELISTDLG_169", "删除成功！"));
                // After a successful delete, the list is rebuilt from the local container.
                this.SetData();//刷新界面
            }
            else
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("NOTICELISTDLG_173", "删除失败！"));
            }
        });
    }

}
