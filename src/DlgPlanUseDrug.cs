/*
 * Shows a dialog for spending one kind of item against the player's current fatigue. SetData picks
 * the first entry of DicDrug that the player owns. It then works out, through CalcFitCount, how
 * many units the current fatigue covers, and fills the icon, the count text and the fatigue
 * slider. The plus and minus buttons move selectCnt within 1 to fitCnt. DoUse sends the chosen id
 * and count to the server, and OnUsedCallBack shows the rewards, hides the dialog and runs the
 * callback given to SetData. SetData relies on Awake having built DicDrug.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Swift.Lib;
using Swift.Server;
using DraroTia;
using Game.Config;
using DraroTia.Business;

public class DlgPlanUseDrug : MonoBehaviour
{
	Image imgIcon;
	Image imgFrame;

	Text txtCount;

	Button btnUse;
	Button btnClose;

	private Image imgBg;

	private Button btnMinus;

	private Button btnPlus;

	private Slider sdFatigue;
	
	/// <summary>
	/// Maps item id to the per-unit amount that CalcFitCount divides the current fatigue by; it is
	/// created in Awake, so SetData must not run before Awake.
	/// </summary>
	Dictionary<int,int> DicDrug;
	int itemid;
    /// <summary>
    /// 24.10.23 JIRA UISG-5189：玩法卷轴-星级材料界面列表，当前疲劳低于单本卷轴获得疲劳
    /// </summary>
    private System.Action AfterDrugEvent;
    /// <summary>
    /// 可以使用的卷轴数量
    /// </summary>
    private int fitCnt;
    /// <summary>
    /// 选中数量
    /// </summary>
    private int selectCnt;
	void Awake()
	{
		var ccp = this.GetComponent<UICtrlPair> ();

		imgIcon = ccp.GetCtrlComponent<Image>("imgIcon");
		imgFrame = ccp.GetCtrlComponent<Image>("imgFrame");

		txtCount = ccp.GetCtrlComponent<Text> ("txtCount");

		btnUse = ccp.GetCtrlComponent<Button>("btnUse");
		btnUse.onClick.AddListener (DoUse);

        btnClose = ccp.GetCtrlComponent<Button> ("btnClose");
		btnClose.onClick.AddListener(OnBtnClose);

		EventTriggerListener.Get(imgFrame.gameObject).onPointerClick.AddListener(OnItemClick);
		this.imgBg = ccp.GetCtrlComponent<Image>("imgBg");
		this.sdFatigue = ccp.GetCtrlComponent<Slider>("sdFatigue");
		this.btnMinus = ccp.GetCtrlComponent<Button>("btnMinus");
		this.btnMinus.onClick.AddListener(this.OnBtnMinus);
		this.btnPlus = ccp.GetCtrlComponent<Button>("btnPlus");
		this.btnPlus.onClick.AddListener(this.OnBtnPlus);
		// Dictionary.Add throws on a duplicate key, so each id can appear only once in the table.
		DicDrug = new Dictionary<int,int>();
		DicDrug.Add(3034, 30);
		DicDrug.Add(3033, 20);
		DicDrug.Add(3032, 10);
		DicDrug.Add(3031, 5);
		DicDrug.Add(3030, 1);
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetData(Action callback)
	{
		this.AfterDrugEvent = callback;
        int cnt = 0;
		// Fallback when the player owns none of the listed items: the icon shows this id and
		// fitCnt stays 0, which turns the count text red.
		this.itemid = 3034;
        this.fitCnt = 0;
        
        int curFat = PlayerMgr.Instance.Player.Profile.Fatigue;
        // Stops at the first entry with stock, even if that entry fits zero units; later entries
        // are not checked.
        foreach (var item in DicDrug)
        {
            cnt = bnCommonHelper.GetStuffCount(PlayerMgr.Instance.Player,item.Key);
            if (cnt > 0)
            {
                this.itemid = item.Key;
                this.fitCnt = CalcFitCount(this.itemid, item.Value, cnt, curFat);
                break;
            }
        }
        // Preselects the maximum; when fitCnt is 0 the selection is 0 as well, and OnBtnMinus
        // leaves it there because it only decrements above 1.
        this.selectCnt = this.fitCnt;
		this.SetCountText();
		
		var ii = Game.Config.ConfigMgr.Instance.GetItemInfo(itemid);

		this.imgIcon.sprite = IconMgr.GetItem(ii.icon.ToString());
		this.imgFrame.sprite = IconMgr.GetComFrame(ii.rank.ToString());
        this.SetFatigue();
    }
	void SetCountText()
	{
        if (this.fitCnt > 0) 
        {
            this.txtCount.text = string.Format("{0} / {1}", this.selectCnt, this.fitCnt);
        }
        else
        {
            // The red markup marks the case where nothing can be used at the current fatigue.
            this.txtCount.text = string.Format("<color=red>{0} / {1}</color>", this.selectCnt, this.fitCnt);
        }
	}
	void SetBtnUseActive(bool enable)
	{
		// Besides toggling interactable, this recolors the button's child "Txt" label: a fixed RGB
		// tint when enabled, white when disabled.
		this.btnUse.interactable = enable;
		Text txt = this.btnUse.transform.Find("Txt").GetComponent<Text>();
		if(enable)
		{
			txt.color = new Color(255.0f/255.0f,247.0f/255.0f,115.0f/255.0f, 1.0f);
		}
		else
		{
			txt.color = Color.white;
		}
	}
	void DoUse()
	{
		//使用卷轴
		Dbase parameters = new Dbase();
		// The request carries the shown item id and selectCnt, and the reply is handled in
		// OnUsedCallBack.
		parameters.Add("id", this.itemid);
		parameters.Add("num", this.selectCnt);
		GameSession.Instance.SendAsyn(3950, parameters, this.OnUsedCallBack,
			  true, 4000);
	}
	void OnUsedCallBack(Dbase args)
	{
		// The dialog is hidden and AfterDrugEvent fired only on full success; on failure the
		// dialog stays open and the server's description is shown as a tip.
		if(RpcResponseUtil.IsSuccessAll(args))
		{
			var bonusLst =  args.QueryDbaseList("result");
			MsgBoxMgr.Instance.ShowRewardMessage(bonusLst);
            this.gameObject.SetActive(false);
            //24.10.23 JIRA UISG-5189：玩法卷轴-星级材料界面列表，当前疲劳低于单本卷轴获得疲劳
            if(AfterDrugEvent != null)
            {
                AfterDrugEvent();
            }
		}
		else
		{
			MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(args));
		}
		
	}
	void OnBtnClose()
	{
		this.gameObject.SetActive(false);
	}
	void OnItemClick(PointerEventData data)
	{
		// Opens the shared item info dialog for the item currently displayed.
		var go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgItemInfo");
		var d = go.GetComponent<DlgItemInfo>();
		if(d != null)
		{
			d.SetData_Info(itemid, string.Empty);
		}
	}

    void SetFatigue()
    {
        PlayerData play = PlayerMgr.Instance.Player;
        PhaseInfo pi = Game.Config.ConfigMgr.Instance.GetPhaseInfo(play.Profile.Phase);
        // The limit is the phase's fatigue_limit plus the profile's FatigueLimitAdd; for example,
        // base 100, add 20 and fatigue 60 give a slider value of 0.5 and the text "60 / 120".
        int maxFat = pi.fatigue_limit + play.Profile.FatigueLimitAdd;
        this.sdFatigue.value = play.Profile.Fatigue * 1.0f / maxFat;
        //Fatigue slider.
        if (play.Profile.Fatigue >= maxFat) 
        {        
			// At or above the limit the fill turns red, otherwise white.
			sdFatigue.fillRect.GetComponent<Image>().color = Color.red;
        }else
        {
			sdFatigue.fillRect.GetComponent<Image>().color = Color.white;
        }
		
        sdFatigue.transform.Find("progressTxt").GetComponent<Text>().text = string.Format("{0} / {1}", play.Profile.Fatigue, maxFat);
    }

    /// <summary>
    /// 24.10.23 JIRA UISG-5189：玩法卷轴-星级材料界面列表，当前疲劳低于单本卷轴获得疲劳
    /// </summary>
    /// <param name="itemid"></param>
    /// <returns></returns>
    int CalcFitCount(int itemid, int single, int total, int curFat)
    {
        // Zero stock, or an id not in DicDrug, gives 0; the itemid parameter shadows the field of
        // the same name.
        if (total == 0 || !DicDrug.ContainsKey(itemid))
        {
            return 0;
        }
        // Example: curFat 45, single 20, total 3 gives 2.25, floored to 2, and min(2, 3) = 2; with
        // total 1 the result is 1.
        float oneCnt = curFat * 1.0f / single;
        int cnt = (int)Math.Floor(oneCnt);
        return Math.Min(cnt, total);
    }

    private void OnBtnPlus()
	{
        // Plus is capped at fitCnt, the most the current fatigue allows.
        if (selectCnt < fitCnt)
        {
            selectCnt++;
            SetCountText();
        }
    }

	private void OnBtnMinus()
	{
        // This button never takes the selection below 1.
        if (selectCnt > 1)
        {
            selectCnt--;
            SetCountText();
        }
    }
}
