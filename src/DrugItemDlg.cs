/*
 * Shows one item's icon, frame, count, description and level text, and hands the item back to a
 * caller-supplied callback when the icon is clicked. Awake binds the named child controls and
 * registers the click handler, so SetData must run after Awake; SetData stores the item and
 * callback that OnIconClick later reads.
 */
using UnityEngine;
using DraroTia;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DrugItemDlg : MonoBehaviour
{
    private Image imgIcon;
    private Image imgFrame;
    private Text txtNum;
    private Text txtEffect;
    private Text txtRank;

    private Stuff item;
    private System.Action<Stuff> OnClickEvent;

    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        this.imgIcon = pair.GetCtrlComponent<Image>("imgIcon");
        this.imgFrame = pair.GetCtrlComponent<Image>("imgFrame");
        this.txtNum = pair.GetCtrlComponent<Text>("txtNum");
        this.txtEffect = pair.GetCtrlComponent<Text>("txtEffect");
        this.txtRank = pair.GetCtrlComponent<Text>("txtRank");
        // The listener is added once here, so repeated SetData calls only swap the stored callback
        // and never stack handlers.
        EventTriggerListener.Get(imgIcon.gameObject).onPointerClick.AddListener(OnIconClick);

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(Stuff st, System.Action<Stuff> ClickEvent)
    {
        this.item = st;
        this.OnClickEvent = ClickEvent;
        this.imgIcon.sprite = IconMgr.GetItem(st.stInfo.icon.ToString());
        this.imgFrame.sprite = IconMgr.GetComFrame(st.stInfo.rank.ToString());
        this.txtNum.text = st.Count.ToString();
        this.txtEffect.text = st.stInfo.desc;
        // The localized format gets level_id, so a level_id of 3 fills {0} with 3.
        this.txtRank.text = string.Format(LanguageMgr.Instance.GetText("todo","{0}阶"),st.stInfo.level_id);
    }

    private void OnIconClick(PointerEventData data)
    {
        // Clicks before SetData, or with a null callback, do nothing.
        if (this.OnClickEvent == null)
        {
            return;
        }
        this.OnClickEvent(this.item);
    }
}
