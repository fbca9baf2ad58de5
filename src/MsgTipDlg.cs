/*
 * A floating tip that hides itself showTime seconds after the latest SetData. Calling SetData
 * again restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飘字提示，显示一会儿后自己隐藏
/// </summary>
public class MsgTipDlg : MonoBehaviour
{
    const float showTime = 2f;

    Text tipTxt;
    float hideTime;

    void Awake()
    {
        tipTxt = GetComponent<UICtrlPair>().GetCtrlComponent<Text>("TipTxt");
    }

    public void SetData(string tip)
    {
        tipTxt.text = tip;
        // Uses scaled Time.time. For example, a tip set at 10.0 is hidden by the first Update at
        // or after 12.0.
        hideTime = Time.time + showTime;
    }

    void Update()
    {
        if (Time.time >= hideTime)
        {
            gameObject.SetActive(false);
        }
    }
}
