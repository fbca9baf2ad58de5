/*
 * Fills a clickable map-section cell from config and player data, with the layout chosen by a
 * state code: 0 shows a fixed tip, 1 shows the working marker, progress and any level requirement,
 * 2 hides the texts and markers. SetData stores the id, state and callback first, then looks up
 * the section config; clicking reports the stored id and state back to the callback. SetRedPoint
 * queries RedPointMgr with the section id to toggle the red-point marker.
 */
using UnityEngine;
using Game.Config;
using UnityEngine.UI;
using DraroTia.Business;

public class SectionCell : MonoBehaviour
{
    private Text txtName;
    private Text txtTip;
    private GameObject goRedP;
    private GameObject goWorking;
    private GameObject goDemand;
    private int sectionID;
    private int state;
    private System.Action<int,int> OnBtnDown;

    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        this.txtName = pair.GetCtrlComponent<Text>("txtName");
        this.txtTip = pair.GetCtrlComponent<Text>("txtTip");
        this.goWorking = pair.GetCtrl("goWorking");
        this.goRedP = pair.GetCtrl("goRedP");
        this.goDemand = pair.GetCtrl("goDemand");
        this.GetComponent<Button>().onClick.AddListener(OnBtnClick);
    }

    public void SetData(int sectionID, System.Action<int,int> OnSectionBtnDown,int state)
    {
        this.state = state;
        this.sectionID = sectionID;
        this.OnBtnDown = OnSectionBtnDown;
        var secInfo = ConfigMgr.Instance.GetMapSectionInfo(sectionID);
        // Returning here skips the name, layout and red point, but the new id, state and callback
        // are already stored, so clicks report the new section.
        if (secInfo == null)
        {
            return;
        }
        this.txtName.text = secInfo.name;
        switch (state)
        {
            case 0:
                this.ShowCompleteInfo();
                break;
            case 1:
                this.ShowUnlockInfo();
                break;
            case 2:
                this.ShowLockInfo();
                break;
            // Other state values leave the visibility set by the previous call.
            default:
                break;
        }
        this.SetRedPoint();
    }

    private void ShowCompleteInfo()
    {
        this.txtName.gameObject.SetActive(true);
        this.txtTip.gameObject.SetActive(true);
        this.goWorking.SetActive(false);
        this.goDemand.SetActive(false);
        this.txtTip.text = LanguageMgr.Instance.GetText("todo", "已摆平");

    }

    private void ShowUnlockInfo()
    {
        this.txtName.gameObject.SetActive(true);
        this.txtTip.gameObject.SetActive(true);
        this.goWorking.SetActive(true);
        DlgHelper.ChangeColor(this.txtName, "FFF773FF");
        // The section returned by GetLastConqueringSection gets a fixed tip; every other section
        // shows its progress percentage.
        if (bnCommonHelper.GetLastConqueringSection(PlayerMgr.Instance.Player) == this.sectionID)
        {
            this.txtTip.text = LanguageMgr.Instance.GetText("todo", "在此闯荡");
        }
        else
        {
            var progress = bnCommonHelper.GetPlayerSectionProgress(PlayerMgr.Instance.Player, this.sectionID);
            // Progress is multiplied by 100 and printed with two decimals, so 0.4567 shows as
            // 45.67%.
            this.txtTip.text = string.Format(LanguageMgr.Instance.GetText("todo","进度:{0:F2}%"),progress * 100);
        }
       
        // 设置是否开启
        var secInfo = ConfigMgr.Instance.GetMapSectionInfo(this.sectionID);
        // These early returns leave goDemand as the previous call set it.
        if (secInfo == null)
        {
            return;
        }
        var neiliInfo = ConfigMgr.Instance.GetNeiliInfo(secInfo.require);
        if (neiliInfo == null)
        {
            return;
        }
        // Neili ids are compared as ordered levels: a player at 3 against a requirement of 5 sees
        // the requirement text.
        if (PlayerMgr.Instance.Player.Profile.NeiliID < neiliInfo.id)
        {
            this.goDemand.SetActive(true);
            // Needs a child named "val" holding a Text component.
            this.goDemand.transform.Find("val").GetComponent<Text>().text = ConfigHelper.GetNeiliDesc(neiliInfo.id);
        }
        else
        {
            this.goDemand.SetActive(false);
        }
    }

    private void ShowLockInfo()
    {

        this.txtName.gameObject.SetActive(false);
        this.txtTip.gameObject.SetActive(false);
        this.goWorking.SetActive(false);
        this.goDemand.SetActive(false);
    }

    private void OnBtnClick()
    {
        if (this.OnBtnDown == null)
        {
            return;
        }
        // The state goes along with the id so the receiver can react differently per layout.
        this.OnBtnDown(this.sectionID,this.state);
    }
    /// <summary>
    /// 设置监听时间红点显示
    /// </summary>
    public void SetRedPoint()
    {
        var pub = false;

        // The section id is passed under the "id" key for the check below.
        var pram = new Swift.Lib.Dbase();
        pram.Add("id", this.sectionID);

        // The result of check 406 alone decides whether the marker is shown.
        pub = RedPointMgr.Instance.Perform(406, pram);
        // Skips the marker when goRedP is null.
        if (this.goRedP != null)
        {
            this.goRedP.gameObject.SetActive(pub);
        }
        
    }
}
