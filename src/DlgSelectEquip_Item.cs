/*
 * Renders one candidate row in the equipment selection list. SetData is called after Awake has
 * found the child controls. It fills the name, type and icon, and picks between a wear button and
 * a replace group based on whether the item is already in use. Both buttons return the row's Stuff
 * through the callback given by the owning dialog. Clicking the icon opens the detail dialog for
 * that item.
 */
using Game.Config;
using DraroTia;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DlgSelectEquip_Item : MonoBehaviour
{
    private StuffItemCtrl icon;
    private Text txtName;
    private Text txtType;

    private GameObject goReplace;
    private HeroItemCtrl hero;
    private Button btnReplace;
    private Button btnWear;

    private Stuff equip;

    private Action<Stuff> OnSelected;
    // Use this for initialization
    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        this.txtName = pair.GetCtrlComponent<Text>("name");
        this.txtType = pair.GetCtrlComponent<Text>("type");
        this.icon = pair.GetCtrlComponent<StuffItemCtrl>("icon");
        this.goReplace = pair.GetCtrl("replace");
        this.hero = pair.GetCtrlComponent<HeroItemCtrl>("hero");
        this.btnReplace = pair.GetCtrlComponent<Button>("btnreplace");
        this.btnReplace.onClick.AddListener(this.OnBtnClick);
        this.btnWear = pair.GetCtrlComponent<Button>("btnwear");
        this.btnWear.onClick.AddListener(this.OnBtnClick);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The callback must be set here before either button is pressed. If it is null, clicks are
    /// ignored.
    /// </summary>
    public void SetData(Stuff equ, Action<Stuff> callback)
    {
        this.equip = equ;
        this.OnSelected = callback;
        var rankInfo = ConfigMgr.Instance.GetRankInfo(this.equip.stInfo.rank);
        this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, this.equip.stInfo.name);
        this.txtType.text = EquipSubtypeDefine.GetName(this.equip.stInfo.sub_type);
        this.icon.SetData_Ins(this.equip.Token, this.OnIconClick, false, true);
        // An item already in use shows the replace group together with the hero who holds it,
        // found by htoken. An unused item shows only the wear button.
        if (this.equip.Used)
        {
            this.goReplace.SetActive(true);
            this.hero.SetData_Ins(this.equip.htoken, null);
            this.btnWear.gameObject.SetActive(false);
        }
        else
        {
            this.goReplace.SetActive(false);
            this.btnWear.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shared by the replace and wear buttons, so the caller can't tell which of the two was
    /// pressed.
    /// </summary>
    private void OnBtnClick()
    {
        if (this.OnSelected == null)
            return;
        this.OnSelected(this.equip);
    }

    private void OnIconClick(StuffItemCtrl ctrl)
    {
        // Opens the info dialog in the Middle group and passes it the token carried by the clicked
        // icon control.
        var dlg = DlgMgr.Instance.ShowDlg("CommonInfo/DlgEquipInfo", DlgGroup.Middle);
        var script = dlg.GetComponent<DlgEquipInfo>();
        if (script != null)
        {
            script.SetData(ctrl.stuffToken, 0);
        }
    }
}
