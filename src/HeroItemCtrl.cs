/*
 * Shows one hero or NPC portrait cell with a head icon, camp badge, rank frame and a set of state
 * markers. There are four ways to fill it: an owned hero by token (SetData or SetData_Ins, which
 * look the hero up in the player's hero manager), a template hero by config id (SetHero_Tmp), an
 * NPC by config id (SetNpc_Tmp), or raw camp, rank and icon numbers (ShowHero_Tmp). Each of the
 * first three sets one click callback and clears the other. A click therefore reports either token
 * and id, or id and this cell.
 */
using Game.Config;
using Swift;
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;

public class HeroItemCtrl : MonoBehaviour
{
    private Image imgHead;
    private Image imgCamp;
    private Button btnFrame;
    private Text txtLevel;

    private GameObject lockOb;
    private GameObject selGreenOb;
    private GameObject selYellowOb;
    private GameObject upArrowOb;
    private GameObject plusSignOb;
    private GameObject rankMaxOb;
    private GameObject highlightOb;
    private GameObject redpointOb;
    private GameObject chiefOb;


    public int id;
    private string token;

    public int Camp;  // 阵营

    public DraroTia.Hero Hero;
    public HeroItemState State;

    public string heroToken { get { return token; } }

    void Awake()
    {
        var uiPair = GetComponent<UICtrlPair>();
        imgHead = uiPair.GetCtrlComponent<Image>("head");
        imgCamp = uiPair.GetCtrlComponent<Image>("camp");
        btnFrame = uiPair.GetCtrlComponent<Button>("frame");
        txtLevel = uiPair.GetCtrlComponent<Text>("level");

        lockOb = uiPair.GetCtrl("Lock");
        selGreenOb = uiPair.GetCtrl("SelGreen");
        selYellowOb = uiPair.GetCtrl("SelYellow");
        upArrowOb = uiPair.GetCtrl("UpArrow");
        plusSignOb = uiPair.GetCtrl("PlusSign");
        rankMaxOb = uiPair.GetCtrl("RankMax");
        highlightOb = uiPair.GetCtrl("Highlight");
        redpointOb = uiPair.GetCtrl("redpoint");
        chiefOb = uiPair.GetCtrl("Chief");

        btnFrame.onClick.AddListener(OnBtnFrameClick);
    }

    public void SetRaycastTarget(bool enable)
    {
        // With raycasts off, the frame image no longer receives pointer clicks.
        btnFrame.image.raycastTarget = enable;
    }

    public void SetState(HeroItemState state)
    {
        // Each marker is shown only when the state equals it, so at most one is visible, and a
        // state with no marker hides them all. The red point marker may be absent from the prefab,
        // so it is checked for null.
        this.State = state;
        lockOb.SetActive(state == HeroItemState.Locked);
        selGreenOb.SetActive(state == HeroItemState.SelGreen);
        selYellowOb.SetActive(state == HeroItemState.SelYellow);
        upArrowOb.SetActive(state == HeroItemState.UpArrow);
        plusSignOb.SetActive(state == HeroItemState.PlusSign);
        rankMaxOb.SetActive(state == HeroItemState.RankMax);
        highlightOb.SetActive(state == HeroItemState.Highlight);
        if (redpointOb != null)
            redpointOb.SetActive(state == HeroItemState.RedPoint);
        chiefOb.SetActive(state == HeroItemState.Chief);
    }

    public void SetData(DraroTia.Hero hero, System.Action<string, int> clickevent = null)
    {
        Hero = hero;
        // A null hero only clears Hero. Token, callbacks and visuals keep their previous values.
        if (hero != null)
        {
            SetData_Ins(hero.Token, clickevent);
        }
    }

    public void SetData_Ins(string ins_token, System.Action<string, int> clickevent = null)
    {
        this.token = ins_token;
        OnClickEvent = clickevent;
        // Clearing the template callback makes clicks report only through OnClickEvent.
        OnClickEvent_Tmp = null;
        RefreshData();
    }

    public void SetHero_Tmp(int tmp_id, int level, System.Action<int, HeroItemCtrl> clickevent = null)
    {
        // With an empty token, the cell is tied to no owned hero and reports clicks by id through
        // OnClickEvent_Tmp.
        this.token = string.Empty;
        this.id = tmp_id;
        OnClickEvent = null;
        OnClickEvent_Tmp = clickevent;
        ShowHeroInfo();
        txtLevel.text = string.Empty;
    }

    public void ShowHero_Tmp(int camp, int rank, int icon)
    {
        this.Camp = camp;
        this.imgCamp.gameObject.SetActive(true);
        // Sprites are looked up by the numbers' decimal strings, e.g. camp 3 loads the key "3".
        imgCamp.sprite = IconMgr.GetCamp(Camp.ToString());
        btnFrame.image.sprite = IconMgr.GetHeroFrame(rank.ToString());
        this.txtLevel.gameObject.SetActive(false);
        imgHead.sprite = IconMgr.GetHero(icon.ToString());
    }

    public void SetNpc_Tmp(int tmp_id, System.Action<int, HeroItemCtrl> clickevent = null)
    {
        this.token = string.Empty;
        this.id = tmp_id;
        OnClickEvent = null;
        OnClickEvent_Tmp = clickevent;
        ShowNpcInfo();
    }

    public void RefreshData()
    {
        // Resolves the stored token against the player's heroes. An unknown token throws with a
        // localized message, so the cell is never drawn from a missing hero.
        DraroTia.Hero hero = (DraroTia.Hero)PlayerMgr.Instance.Player.HeroMgr.Query(token);
        if (hero == null)
        {
            throw new System.Exception(string.Format(LanguageMgr.Instance.GetText("HEROITEMCTRL_141", "找不到该英雄{0}"), token));
        }

        Hero = hero;
        // The config id comes from the hero so that ShowHeroInfo can read its config row.
        id = hero.id;

        ShowHeroInfo();
        txtLevel.text = string.Empty;
    }

    private void ShowHeroInfo()
    {
        HeroInfo heroInfo = ConfigMgr.Instance.GetHeroInfo(id);
        if (heroInfo == null)
        {
            throw new System.Exception(string.Format(LanguageMgr.Instance.GetText("HEROITEMCTRL_152", "找不到英雄配置信息{0}"), id));
        }
        imgHead.sprite = IconMgr.GetHero(heroInfo.icon.ToString());
        // Id 1 gets the common frame and no camp badge. Every other id stores its config camp in
        // Camp and shows the badge and hero frame.
        if (id == 1)
        {
            imgCamp.gameObject.SetActive(false);
            btnFrame.image.sprite = IconMgr.GetComFrame(heroInfo.rank.ToString());
        }
        else
        {
            this.Camp = heroInfo.camp;
            imgCamp.gameObject.SetActive(true);
            imgCamp.sprite = IconMgr.GetCamp(Camp.ToString());
            btnFrame.image.sprite = IconMgr.GetHeroFrame(heroInfo.rank.ToString());
        }
    }

    private void ShowNpcInfo()
    {
        NpcInfo npcInfo = ConfigMgr.Instance.GetNpcInfo(id);
        if (npcInfo == null)
        {
            throw new System.Exception(string.Format(LanguageMgr.Instance.GetText("HEROITEMCTRL_172", "找不到怪物配置信息{0}"), id));
        }

        // NPCs never show a camp badge and always use the common frame.
        imgCamp.gameObject.SetActive(false);
        imgHead.sprite = IconMgr.GetNpc(npcInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetComFrame(npcInfo.rank.ToString());
        txtLevel.text = string.Empty;
    }

    private void OnBtnFrameClick()
    {
        // Both callbacks are checked, but the fill methods leave at most one of them set.
        if (OnClickEvent != null)
        {
            OnClickEvent.Invoke(token, id);
        }

        if (OnClickEvent_Tmp != null)
        {
            OnClickEvent_Tmp.Invoke(id, this);
        }
    }

    public System.Action<string, int> OnClickEvent;
    public System.Action<int, HeroItemCtrl> OnClickEvent_Tmp;
}
