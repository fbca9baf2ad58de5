/*
 * Shows an on/total counter as text and as a slider, e.g. 3 of 4 reads 3/4 with the slider at
 * 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressItemCtrl : MonoBehaviour
{
    private Text txtTip;
    private Slider sldProgress;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        txtTip = uiPair.GetCtrlComponent<Text>("txtTip");
        sldProgress = uiPair.GetCtrlComponent<Slider>("sldProgress");
    }

    public void SetData(int total, int on)
    {
        // Zero offsets stretch the rect to fill its anchors.
        GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        txtTip.text = string.Format("{0}/{1}", on, total);
        sldProgress.value = (float)on / total;
    }
}
