/*
 * Shows the probability icon that IconMgr returns for a given chance value.
 */
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;

public class SkillArrowCtrl : MonoBehaviour
{
    private Image icon;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        icon = uiPair.GetCtrlComponent<Image>("Icon");
    }

    public void SetData(int chance)
    {
        icon.sprite = IconMgr.GetProbability(chance);
    }
}
