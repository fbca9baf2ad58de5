/*
 * A sect menu panel whose buttons lead to advancement, market, tavern, horse, skills and a
 * research page; several of them are gated by the player's main-stage progress. The public button
 * fields must be assigned before Awake, which wires the click handlers and finds each "redpoint"
 * child. SetData refreshes the one-time red points, the skill red point and the research button's
 * visibility, while RefreshData only redoes the skill red point. A one-time red point appears once
 * the stage reaches its unlock value and disappears for good on the first click that opens its
 * dialog. That click stores a known key in RedPointHelper and broadcasts RedPointRead.
 */
using UnityEngine;
using UnityEngine.UI;
using Swift;

public class DlgMenpai : MonoBehaviour {

    public Button btnUpgrade;
    public Button btnMarket;
    public Button btnBar;
    public Button btnHorse;
    public Button btnSkill;
    public Button btnJoinResearch;

    private GameObject goWineRedPoint;
    private GameObject goMarketRedPoint;
    private GameObject goSkillRedPoint;
    private GameObject goUpgradeRedPoint;

    // Use this for initialization
    void Awake()
    {
        btnUpgrade.onClick.AddListener(btnUpgrade_OnClick);
        btnMarket.onClick.AddListener(btnMarket_OnClick);
        btnBar.onClick.AddListener(btnBar_OnClick);
        btnHorse.onClick.AddListener(btnHorse_OnClick);
        btnSkill.onClick.AddListener(btnSkill_OnClick);
        btnJoinResearch.onClick.AddListener(btnJoinReseach_OnClick);

        // Each of these buttons must have a direct child named "redpoint".
        goWineRedPoint = btnBar.transform.Find("redpoint").gameObject;
        goMarketRedPoint = btnMarket.transform.Find("redpoint").gameObject;
        goSkillRedPoint = btnSkill.transform.Find("redpoint").gameObject;
        goUpgradeRedPoint = btnUpgrade.transform.Find("redpoint").gameObject;
    }
    // Use this for initialization
    void Start () {

    }

    void OnDestroy()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData()
    {
        DealRedPoint(PlayerMgr.Instance.Player.Profile.MainStage);
        DealTempRedPoint();
        DealResearchEnable();
    }

    public void RefreshData()
    {
        DealTempRedPoint();
    }

    void DealRedPoint(int stageid)
    {
        // All three points are hidden first, so a known key or a stage that is too low leaves them
        // off. The skill point is handled separately, in DealTempRedPoint.
        goWineRedPoint.SetActive(false);
        goMarketRedPoint.SetActive(false);
        goUpgradeRedPoint.SetActive(false);

        // Example: if stageid equals WineShopUnlock and no "wineKnown" key is stored, the tavern
        // point shows; after the key is set, it never shows again.
        if (!RedPointHelper.Instance.CheckKnown("wineKnown")
            && stageid >= GlobalConst.WineShopUnlock)
        {
            goWineRedPoint.SetActive(true);
        }

        if(!RedPointHelper.Instance.CheckKnown("marketKnown")
            && stageid >= GlobalConst.MarketUnlock)
        {
            goMarketRedPoint.SetActive(true);
        }

        if (!RedPointHelper.Instance.CheckKnown("upgradeKnown")
            && stageid >= GlobalConst.UpgradeUnlock)
        {
            goUpgradeRedPoint.SetActive(true);
        }
    }

    void DealTempRedPoint()
    {
        // The skill point shows as soon as any skill has both priv and IsCheck false, and the loop
        // stops at the first match. With no such skill, or no skills at all, the point is hidden.
        foreach (DraroTia.Skill skilldata in PlayerMgr.Instance.Player.SkillMgr.Values)
        {
            if (skilldata.priv == false && skilldata.IsCheck == false)
            {
                goSkillRedPoint.gameObject.SetActive(true);
                return;
            }
        }

        goSkillRedPoint.gameObject.SetActive(false);
    }

    void DealResearchEnable()
    {
        // The research button is visible once MainStage reaches ResearchUnlock, the same kind of
        // check as the other unlocks.
        if(PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.ResearchUnlock)
        {
            btnJoinResearch.gameObject.SetActive(true);
        }else
            btnJoinResearch.gameObject.SetActive(false);
    }

    void btnUpgrade_OnClick()
    {
        // Below the unlock stage, a click only shows a tip naming the level to complete, and the
        // red point state is left unchanged.
        if(PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.UpgradeUnlock)
        {
            MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("DLGMENPAI_123", "完成{0}可解锁【进阶】"),
                Game.Config.ConfigHelper.GetLevelName(GlobalConst.UpgradeUnlock)));
            return;
        }

        DlgMgr.Instance.ShowDlg("HeroRankUpDlg", DlgGroup.Middle);

        // Only the first successful click sets the known key, hides the point and broadcasts;
        // later clicks just open the dialog.
        if (RedPointHelper.Instance.CheckKnown("upgradeKnown"))
            return;

        RedPointHelper.Instance.SetKnown("upgradeKnown");
        goUpgradeRedPoint.SetActive(false);
        EventSystemManager.Instance.Execute("RedPointRead",null);
    }

    void btnMarket_OnClick()
    {
        if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.MarketUnlock)
        {
            MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("DLGMENPAI_137", "完成{0}可解锁【集市】"),
                Game.Config.ConfigHelper.GetLevelName(GlobalConst.MarketUnlock)));
            return;
        }

        DlgMgr.Instance.ShowDlg("ShopDlg", DlgGroup.Middle);

        if (RedPointHelper.Instance.CheckKnown("marketKnown"))
            return;

        RedPointHelper.Instance.SetKnown("marketKnown");
        goMarketRedPoint.SetActive(false);
        EventSystemManager.Instance.Execute("RedPointRead",null);
    }

    void btnBar_OnClick()
    {
        if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.WineShopUnlock)
        {
            MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("DLGMENPAI_151", "完成{0}可解锁【酒馆】"), Game.Config.ConfigHelper.GetLevelName(GlobalConst.WineShopUnlock)));
            return;
        }

        DlgMgr.Instance.ShowDlg("LotteryDlg", DlgGroup.Middle);

        if (RedPointHelper.Instance.CheckKnown("wineKnown"))
            return;

        RedPointHelper.Instance.SetKnown("wineKnown");
        goWineRedPoint.SetActive(false);
        EventSystemManager.Instance.Execute("RedPointRead",null);
    }

    void btnHorse_OnClick()
    {
    }

    void btnSkill_OnClick()
    {
        // The skill point is hidden on click without storing a known key, so the next SetData or
        // RefreshData can show it again.
        goSkillRedPoint.SetActive(false);

        GameObject obj = DlgMgr.Instance.ShowDlg("SkillListDlg", DlgGroup.Middle);
        SkillListDlg dlg = obj.GetComponent<SkillListDlg>();
        if (dlg != null)
        {
            dlg.SetData();
        }
    }

    void btnJoinReseach_OnClick()
    {
        // Opens an external page in the browser, then sends RPC 9001 with no payload; the reply
        // goes to DoneResearch.
        Application.OpenURL("https://www.wjx.cn/jq/103523082.aspx");

        GameSession.Instance.SendAsyn(9001, null, new RpcRequestCallback(DoneResearch), true, 4000L, false);
    }

    private void DoneResearch(Swift.Lib.Dbase args)
    {
        // On success, the research button's visibility is re-checked against MainStage; otherwise,
        // the response's description is shown as a tip.
        if (Swift.Server.RpcResponseUtil.IsSuccess(args))
        {
            DealResearchEnable();
        }else
        {
            MsgBoxMgr.Instance.ShowTipMessage(Swift.Server.RpcResponseUtil.Desc(args));
        }
    }
}
