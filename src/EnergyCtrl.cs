/*
 * Shows one energy cell by setting the Fill image's fillAmount, which Unity clamps to 0..1; for
 * example, 0.5 fills half the cell.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一格真气（100点），按比例填充
/// </summary>
public class EnergyCtrl : MonoBehaviour
{
    private Image imgFill;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        imgFill = uiPair.GetCtrlComponent<Image>("Fill");
    }

    public void SetData(float fill)
    {
        imgFill.fillAmount = fill;
    }
}
