/*
 * Shows an item tile either from a player-owned stuff instance, found by token, or from an item
 * config template, found by id. The tile can also show a count, an enhancement level, a rank, and
 * selection or red-point overlays. SetData_Ins stores the display flags and reads the live
 * instance from the player's StuffMgr, and RefreshData repeats that read so the tile can follow
 * later changes. SetData_Tmp clears the token and draws from config using the caller's count and
 * level. The frame button passes the tile itself to the click callback, so the receiver can read
 * stuffID, stuffToken, level or IsSelected.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class StuffItemCtrl : MonoBehaviour
{
    #region ctrls
    Image imgHead;
    Button btnFrame;
    GameObject goCount;
    GameObject goStars;
    GameObject goItemLight;
    GameObject goItemDark;
    Text txtCount;

    GameObject goEnhance;
    Text txtLevel;

    GameObject goRank;
    Text txtRank;

    Image imgSelected;
    Image imgRedPoint;

    #endregion

    int id;
    string token;
    bool canShowCount;
    bool canShowStars;
    bool canShowRank;

    public Action<StuffItemCtrl> OnClickEvent;

    public int stuffID
    {
        get { return id; }
    }
    public string stuffToken
    {
        get { return token; }
    }
    /// <summary>
    /// Only SetData_Tmp sets this; the instance path leaves the last value in place.
    /// </summary>
    public int level { get; private set; }
    public bool IsSelected
    {
        // Selection is stored as the overlay's active flag, so the value is false when the prefab
        // has no select control.
        get { return imgSelected == null ? false : imgSelected.gameObject.activeSelf; }
    }

    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        imgHead = pair.GetCtrlComponent<Image>("head");
        btnFrame = pair.GetCtrlComponent<Button>("frame");
        btnFrame.onClick.AddListener(OnBtnFrameClick);
        goCount = pair.GetCtrl("count");
        // Requires a child named Text under the count control.
        txtCount = goCount.transform.Find("Text").GetComponent<Text>();
        goStars = pair.GetCtrl("stars");
        goItemLight = pair.GetCtrl("itemlight");
        goItemDark = pair.GetCtrl("itemdark");
        imgSelected = pair.GetCtrlComponent<Image>("select");
        // The (object) cast compares the raw reference and skips Unity's overloaded null check.
        if ((object)imgSelected != null)
        {
            imgSelected.gameObject.SetActive(false);
        }
        imgRedPoint = pair.GetCtrlComponent<Image>("red");
        if ((object)imgRedPoint != null)
        {
            imgRedPoint.gameObject.SetActive(false);
        }
        goEnhance = pair.GetCtrl("enhance");
        txtLevel = pair.GetCtrlComponent<Text>("level");
        goRank = pair.GetCtrl("goRank");
        // txtRank exists only when goRank does, and both show methods test goRank before touching
        // txtRank.
        if (goRank != null)
        {
            txtRank = goRank.GetComponentInChildren<Text>();
        }
    }

    #region unity
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion

    #region set
    public void SetRaycastTarget(bool enable)
    {
        btnFrame.image.raycastTarget = enable;
    }

    public void SetData_Ins(string ins_token, Action<StuffItemCtrl> clickevent = null, bool showCount = false, bool showStars = true, bool showRank = false)
    {
        token = ins_token;
        OnClickEvent = clickevent;
        canShowCount = showCount;
        canShowStars = showStars;
        canShowRank = showRank;
        ShowInfo_Ins();
    }

    public void RefreshData()
    {
        ShowInfo_Ins();
    }

    public void SetSelect(bool val)
    {
        if (imgSelected != null)
        {
            imgSelected.gameObject.SetActive(val);
        }
    }

    public void SetRedPoint(bool val)
    {
        if (imgRedPoint != null)
        {
            imgRedPoint.gameObject.SetActive(val);
        }
    }
    #endregion

    void ShowInfo_Ins()
    {
        // If the token no longer resolves, the method returns silently and the previous visuals
        // and id stay.
        var stuff = PlayerMgr.Instance.Player.StuffMgr.Query(token) as DraroTia.Stuff;
        if (stuff == null)
        {
            return;
        }
        id = stuff.id;

        imgHead.sprite = IconMgr.GetItem(stuff.stInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetComFrame(stuff.stInfo.rank.ToString());

        // The count appears only when requested and above 1, so a single item never shows a count
        // of 1.
        if (canShowCount && stuff.Count > 1)
        {
            goCount.SetActive(true);
            txtCount.text = stuff.Count.ToString();
        }
        else
        {
            goCount.SetActive(false);
        }
        // The showStars flag controls the enhancement level badge on this path.
        if (canShowStars && stuff.Level > 0)
        {
            goEnhance.SetActive(true);
            txtLevel.text = stuff.Level.ToString();
        }
        else
        {
            goEnhance.SetActive(false);
        }

        if (goRank != null && canShowRank && stuff.stInfo.level_id > 0)
        {
            goRank.SetActive(true);
            // The rank label format comes from localisation, with a built-in default, and is
            // filled with level_id.
            txtRank.text = string.Format(LanguageMgr.Instance.GetText("todo", "{0}阶"), stuff.stInfo.level_id);
        }
        else if ((object)goRank != null)
        {
            goRank.SetActive(false);
        }
    }

    public void SetData_Tmp(int tmp_id, int count = 1, Action<StuffItemCtrl> clickevent = null, bool showRank = false, int level = 0)
    {
        // Clearing the token marks the tile as template-based, so stuffToken returns an empty
        // string from now on.
        token = string.Empty;
        id = tmp_id;
        this.level = level;
        OnClickEvent = clickevent;
        canShowRank = showRank;
        ShowInfo_Tmp(count);
    }

    void ShowInfo_Tmp(int count)
    {
        var itemInfo = Game.Config.ConfigMgr.Instance.GetItemInfo(id);
        if (itemInfo == null)
        {
            // Unlike the instance path, an unknown template id throws.
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("STUFFITEMCTRL_147", "找不到物品配置信息{0}"), id));
        }
        imgHead.sprite = IconMgr.GetItem(itemInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetComFrame(itemInfo.rank.ToString());

        if (count > 1)
        {
            txtCount.text = count.ToString();
            goCount.SetActive(true);
        }
        else
        {
            goCount.SetActive(false);
        }

        // A level of 0 hides the badge, but the text is still set to 0.
        goEnhance.SetActive(level > 0);
        txtLevel.text = level.ToString();

        if (goRank != null && canShowRank && itemInfo.level_id > 0)
        {
            goRank.SetActive(true);
            txtRank.text = string.Format(LanguageMgr.Instance.GetText("todo", "{0}阶"), itemInfo.level_id);
        }
        else if ((object)goRank != null)
        {
            goRank.SetActive(false);
        }
    }

    void OnBtnFrameClick()
    {
        if (OnClickEvent == null)
        {
            return;
        }
        // Passes the whole tile rather than an id, so one handler can serve both instance and
        // template tiles.
        OnClickEvent(this);
    }
}
