/*
 * Pops up a tip that names a martial art and the effect one of its points has just activated, and
 * hides itself when its background is clicked.
 */
using ProjectS.Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武功升级提示
/// </summary>
public class GongfaUpgradeTipDlg : MonoBehaviour
{
    private Text txtName;
    private Text txtDesc;

    private Image imgBg;

    private GameObject goTitle;

    void Awake()
    {
        var ucp = GetComponent<UICtrlPair>();
        goTitle = ucp.GetCtrl("goTitle");
        txtName = ucp.GetCtrlComponent<Text>("txtName");
        txtDesc = ucp.GetCtrlComponent<Text>("txtDesc");
        imgBg = ucp.GetCtrlComponent<Image>("imgBg");
        EventTriggerListener.Get(imgBg.gameObject).onPointerClick.AddListener(d =>
        {
            gameObject.SetActive(false);
        });
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(int gfid, int pid, bool hastitle = false)
    {
        var gongfaInfo = Game.Config.ConfigMgr.Instance.GetGongfaInfo(gfid);
        txtName.text = gongfaInfo.name;

        var effectInfo = Game.Config.ConfigMgr.Instance.GetGongfaEffectInfo(pid);
        // The key effect on the point's floor supplies the description. Floor 0 uses the
        // comprehension wording with no floor number, while other floors put the floor number
        // before the effect.
        var keyInfo = Game.Config.ConfigHelper.GetKeyOnGongfaFloor(gfid, effectInfo.floor);
        if (effectInfo.floor == 0)
        {
            // GetText takes a text key plus the Chinese default, and the result is used as a
            // format string here.
            txtDesc.text = string.Format(LanguageMgr.Instance.GetText("GONGFAUPGRADETIPDLG_40", "领悟效果激活：{0}"), keyInfo.effect_desc);
        }
        else
        {
            txtDesc.text = string.Format(LanguageMgr.Instance.GetText("GONGFAUPGRADETIPDLG_42", "{0}层效果激活：{1}"), effectInfo.floor, keyInfo.effect_desc);
        }

        // The title row shows only when the caller passes hastitle as true.
        goTitle.SetActive(hastitle);
    }
}
