/*
 * A reusable message box. SetData fills in the title and content, shows the cancel button and
 * input field only when asked, and stores the callbacks. Each button hides the box, then runs at
 * most one callback. Because the same box is reused, SetData clears the input and replaces all
 * three callbacks every time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息框界面：标题、内容、可选的输入框，确定、取消按钮
/// </summary>
public class MsgBoxDlg : MonoBehaviour
{
    Text titleTxt;
    Text contentTxt;
    InputField keyInput;
    Button cancelBtn;

    Action onOK;
    Action onCancel;
    Action<string> onKey;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        titleTxt = pair.GetCtrlComponent<Text>("TitleTxt");
        contentTxt = pair.GetCtrlComponent<Text>("ContentTxt");
        keyInput = pair.GetCtrlComponent<InputField>("KeyInput");
        cancelBtn = pair.GetCtrlComponent<Button>("CancelBtn");
        cancelBtn.onClick.AddListener(OnBtnCancel);
        pair.GetCtrlComponent<Button>("OKBtn").onClick.AddListener(OnBtnOK);
    }

    /// <param name="canCancel">显示取消按钮</param>
    /// <param name="key">有则显示输入框，确定时回调输入内容</param>
    public void SetData(string title, string content, bool canCancel, Action ok, Action cancel = null, Action<string> key = null)
    {
        // A null or empty title hides the title line.
        titleTxt.gameObject.SetActive(!string.IsNullOrEmpty(title));
        titleTxt.text = title;
        contentTxt.text = content;
        cancelBtn.gameObject.SetActive(canCancel);
        keyInput.gameObject.SetActive(key != null);
        // The input is cleared so text from an earlier box does not carry over.
        keyInput.text = string.Empty;
        // All three callbacks are overwritten, including with null, so callbacks from an earlier
        // use can never fire.
        onOK = ok;
        onCancel = cancel;
        onKey = key;
    }

    // 先关闭再回调，回调里可以再弹出消息框
    void OnBtnOK()
    {
        gameObject.SetActive(false);
        // When a key callback is set, it takes priority and onOK is not called.
        if (onKey != null)
        {
            onKey(keyInput.text);
        }
        else if (onOK != null)
        {
            onOK();
        }
    }

    void OnBtnCancel()
    {
        // Cancel always closes the box, even when no cancel callback was given.
        gameObject.SetActive(false);
        if (onCancel != null)
        {
            onCancel();
        }
    }
}
