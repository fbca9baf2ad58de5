/*
 * Popup that shows one skill group's item and the reward description of its level 1 skill, and
 * hides itself when its background image is tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillLearnTipDlg : MonoBehaviour
{

    Image imgBg;
    GameObject skillItem;
    Text txtProp;

    void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        imgBg = ctrlPair.GetCtrlComponent<Image>("imgBg");
        skillItem = ctrlPair.GetCtrl("skillItem");
        txtProp = ctrlPair.GetCtrlComponent<Text>("txtProp");

        EventTriggerListener.Get(imgBg.gameObject).onPointerClick.AddListener((d) =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SetData(int skgid)
    {
        skillItem.GetComponent<SkillTreeItem>().SetDataDlg(skgid);
        int skid = Game.Config.ConfigHelper.GetSkillID(skgid, 1);
        Game.Config.SkillInfo skInfo = Game.Config.ConfigMgr.Instance.GetSkillInfo(skid);
        if (skInfo != null)
        {
            // Literal backslash-n pairs in the config text become real line breaks; a missing
            // skill info clears the text instead.
            txtProp.text = skInfo.reward_desc.Replace("\\n", "\n");
        }
        else
        {
            txtProp.text = string.Empty;
        }
    }
}
