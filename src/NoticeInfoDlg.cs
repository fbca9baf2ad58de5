/*
 * Shows the detail dialog for one announcement and lets the player claim its attachment or delete
 * it. SetData runs three steps in order. Init stores the id and Dbase and hides every optional
 * widget. ShowInfo fills the title, the content panel and the time. ShowReward builds the reward
 * items and picks which buttons to show. Claim and delete send asynchronous requests keyed by the
 * stored nid. After a successful claim, the dialog renders itself again from the stored noticeDb
 * so the claimed state appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Swift;
using Swift.Lib;
using Swift.Server;
using DraroTia;
using Game.Config;

/// <summary>
/// 公告详情,
/// </summary>
public class NoticeInfoDlg : MonoBehaviour
{
    private Text txtTitle;
    private Text txtTime;
    private Text txtHaveReward;
    private Button btnGet;
    private Button btnBack;
    private Button btnDelete;
    private Button btnGo;
    private Transform tfContainer;
    private Transform tfMask;

    private GameObject goMask;
    private GameObject goBonus;
    private GameObject goContent;
    /// <summary>
    /// Content panel used when the notice has no reward_type; goContent is used when it has one.
    /// </summary>
    private GameObject goContentNB; //无附件的description

    /// <summary>
    /// Rebuilt on every Init. It holds the reward Dbases that OnBtnGet shows in its success tip.
    /// </summary>
    private List<Dbase> lstReward; //奖励列表 
    private Dbase noticeDb;

    //公告id从协议来，本地读时从db来
    private int nid;

    private void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        txtTitle = pair.GetCtrlComponent<Text>("txtTitle");
        txtTime = pair.GetCtrlComponent<Text>("txtTime");
        txtHaveReward = pair.GetCtrlComponent<Text>("txtHaveReward");
        btnBack = pair.GetCtrlComponent<Button>("btnBack");
        btnGet = pair.GetCtrlComponent<Button>("btnGet");
        btnDelete = pair.GetCtrlComponent<Button>("btnDelete");
        btnGo = pair.GetCtrlComponent<Button>("btnGo");
        tfContainer = pair.GetCtrlComponent<Transform>("tfContainer");
        tfMask = pair.GetCtrlComponent<Transform>("tfMask");
        goMask = pair.GetCtrl("goMask");
        goBonus = pair.GetCtrl("goBonus");
        goContent = pair.GetCtrl("goContent");
        goContentNB = pair.GetCtrl("goContentNB");

        btnBack.onClick.AddListener(OnBtnBack);
        btnGet.onClick.AddListener(OnBtnGet);
        btnDelete.onClick.AddListener(OnBtnDelete);
        // Hyperlinks in both content panels open through OnHrefClick.
        goContent.transform.GetComponentInChildren<HyperlinkText>().
            onHrefClick.AddListener(OnHrefClick);
        goContentNB.transform.GetComponentInChildren<HyperlinkText>().
            onHrefClick.AddListener(OnHrefClick);
        btnGo.onClick.AddListener(OnBtnAddress);
    }

    public void SetData(Dbase db)
    {
        Init(db);
        ShowInfo(db);
        ShowReward(db);
    }

    /// <summary>
    /// 初始化设置
    /// </summary>
    /// <param name="db"></param>
    private void Init(Dbase db)
    {
        // With a null db, the previous nid and noticeDb are kept, but all widgets are still reset
        // below.
        if (db != null)
        {
            nid = db.QueryInt("id");
            noticeDb = db;
        }
        lstReward = new List<Dbase>();

        // Every optional part starts hidden; ShowInfo and ShowReward switch on only the ones that
        // apply.
        goContent.SetActive(false);
        goContentNB.SetActive(false);
        goBonus.SetActive(false);
        btnGet.gameObject.SetActive(false);
        btnDelete.gameObject.SetActive(false);
        btnGo.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示详情
    /// </summary>
    private void ShowInfo(Dbase db)
    {
        if (db != null)
        {
            // This local nid hides the field of the same name but holds the same id from db.
            int nid = db.QueryInt("id");
            PlayerData player = PlayerMgr.Instance.Player;
            // Reads the time and web-address flag from the player's notice record for this id, not
            // from db.
            NoticeData nData = player.Notice.GetNotice_nid(nid);

            txtTitle.text = db.QueryString("title");

            GameObject goShow;
            if (string.IsNullOrEmpty(db.QueryString("reward_type")))
            {
                goShow = goContentNB;
            }
            else
            {
                goShow = goContent;
            }
            goShow.SetActive(true);
            // Literal backslash-n sequences in the content become real line breaks.
            goShow.transform.GetComponentInChildren<HyperlinkText>().text = db.QueryString("content").Replace(@"\n", "\n");
            txtTime.text = TimeUtil.GetDateTime(nData.receiveTime).ToString();
            if (nData.haveAddress == true)
            {
                btnGo.gameObject.SetActive(true);
            }
        }
        else
        {
            // A null notice shows a fallback message in the attachment panel; ShowReward then
            // returns at once.
            goContent.SetActive(true);
            goContent.transform.GetComponentInChildren<Text>().
                    text = LanguageMgr.Instance.GetText("NOTICEINFODLG_112", "啊哦，公告走丢了呢~");
        }
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    private void ShowReward(Dbase db)
    {
        if (db == null)
            return;

        // A notice without rewards offers only Delete.
        if (string.IsNullOrEmpty(db.QueryString("reward_type")))
        {
            goBonus.SetActive(false);
            btnGet.gameObject.SetActive(false);
            btnDelete.gameObject.SetActive(true);
            return;
        }

        PlayerData player = PlayerMgr.Instance.Player;
        // Old items and masks are cleared first, so rendering again after a claim does not
        // duplicate them.
        GameObjectUtil.ClearChildren(tfContainer);
        GameObjectUtil.ClearChildren(tfMask);

        goBonus.SetActive(true);

        GameObject bonusItem = null;
        BonusCtrl item = null;
        var go_bonusitem = Resources.Load<GameObject>(@"Prefabs/Ctrl/BonusItem");
        // The rewards come back as three parallel int lists: type, result id and count. They are
        // read by the same index, and the loop length follows the type list.
        var lst = DraroTia.Business.bnCommonHelper.GetNoticeRewardLst(db);
        var lst_rewardType = lst.QueryIntList("rT");
        var lst_rewardRetId = lst.QueryIntList("rR");
        var lst_rewardCount = lst.QueryIntList("rC");

        for (int i = 0; i < lst_rewardType.Count; i++)
        {
            bonusItem = GameObjectUtil.CreateItem(go_bonusitem, tfContainer);

            //显示奖励
            if (bonusItem != null)
            {
                item = bonusItem.GetComponent<BonusCtrl>();
                // BuildBonus takes type, count and result id in that order, which differs from the
                // order of the lists.
                Dbase rewardDb = BonusUtil.BuildBonus(lst_rewardType[i], lst_rewardCount[i],
                    lst_rewardRetId[i]);
                item.SetData(rewardDb);
                lstReward.Add(rewardDb);
            }

            //遮罩是否显示
            if (player.Notice.GetNotice_nid(nid).isGet)
            {
                bonusItem = GameObjectUtil.CreateItem(goMask, tfMask);
                btnGet.gameObject.SetActive(false);
                btnDelete.gameObject.SetActive(true);
                txtHaveReward.text = LanguageMgr.Instance.GetText("NOTICEINFODLG_158", "<color=#9e9e9e>附件（已领取）</color>");
            }
            else
            {
                btnGet.gameObject.SetActive(true);
                btnDelete.gameObject.SetActive(false);
                txtHaveReward.text = LanguageMgr.Instance.GetText("NOTICEINFODLG_164", "附件");
            }
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    private void OnBtnBack()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void OnBtnGet()
    {
        Dbase reqDb = new Dbase();
        reqDb.Add("id", nid);

        GameSession.Instance.SendAsyn((int)MessageID.ReceiveNoticeReward,
            reqDb, (Dbase args) =>
            {
                // The tip and the refresh happen only if the player's notice record already
                // reports the reward as claimed when the response arrives.
                if (RpcResponseUtil.IsSuccessAll(args))
                {
                    if (PlayerMgr.Instance.Player.Notice.GetNotice_nid(nid).isGet)
                    {
                        MsgBoxMgr.Instance.ShowTipMessage
                            (DraroTia.Business.bnRewardHelper.GetRewardStr(lstReward));

                        // Rendering again with the stored db shows the masks, hides Get and shows
                        // Delete.
                        SetData(noticeDb);
                    }
                }
                else
                {
                    MsgBoxMgr.Instance.ShowOKMessage(string.Empty,
                        RpcResponseUtil.Desc(args));
                }
            }, true);
    }

    /// <summary>
    /// 删除公告
    /// </summary>
    private void OnBtnDelete()
    {
        Dbase reqDb = new Dbase();
        reqDb.Add("id", nid);

        GameSession.Instance.SendAsyn((int)MessageID.DeleteNotice,
            reqDb, (Dbase args) =>
            {
                if (RpcResponseUtil.IsSuccessAll(args))
                {
                    MsgBoxMgr.Instance.ShowTipMessage
                        (LanguageMgr.Instance.GetText("NOTICEINFODLG_198", "公告删除成功！"));

                    // The dialog closes only after the server confirms the deletion.
                    gameObject.SetActive(false);
                }
                else
                {
                    MsgBoxMgr.Instance.ShowTipMessage
                        (RpcResponseUtil.Desc(args));
                }
            }, true);
    }

    /// <summary>
    /// 打开页面地址
    /// </summary>
    private void OnBtnAddress()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        NoticeData nData = player.Notice.GetNotice_nid(nid);

        if (nData.haveAddress)
        {
            // Opens the address stored on the player's notice record, not the one from the notice
            // Dbase.
            Application.OpenURL(nData.address);
        }
    }

    /// <summary>
    /// url点击回调
    /// </summary>
    private void OnHrefClick(string hrefName)
    {
        Application.OpenURL(hrefName);
    }
}
