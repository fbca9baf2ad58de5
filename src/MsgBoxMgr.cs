/*
 * Front for popups. Each method shows a dialog through DlgMgr and fills it in with SetData. The
 * OK, OK/Cancel and key-input variants all use MsgBoxDlg and differ only in the canCancel flag and
 * which callbacks they pass.
 */
using System;
using System.Collections.Generic;
using Swift;
using Swift.Lib;

/// <summary>
/// 消息框：飘字提示、确定框、确定/取消框、密令输入框、奖励框
/// </summary>
public class MsgBoxMgr : SingleInstance<MsgBoxMgr>
{
    public void ShowTipMessage(string msg)
    {
        DlgMgr.Instance.ShowDlg("MsgTipDlg", DlgGroup.Top).GetComponent<MsgTipDlg>().SetData(msg);
    }

    public void ShowOKMessage(string title, string content, Action onOK = null)
    {
        ShowBox().SetData(title, content, false, onOK);
    }

    public void ShowOKCancelMessage(string title, string content, Action onOK, Action onCancel = null)
    {
        ShowBox().SetData(title, content, true, onOK, onCancel);
    }

    /// <summary>
    /// 输入密令，确定时回调输入的内容
    /// </summary>
    public void ShowCDKeyMessage(string title, Action<string> onKey)
    {
        // The content is empty, the cancel button is shown, and the OK and cancel callbacks are
        // null. Only the entered text is reported, and cancel just closes the box.
        ShowBox().SetData(title, string.Empty, true, null, null, onKey);
    }

    public void ShowRewardMessage(List<Dbase> bonusLst)
    {
        // The reward box uses the one-argument ShowDlg instead of the Top group that the other
        // popups use.
        DlgMgr.Instance.ShowDlg("BonusDlg").GetComponent<BonusDlg>().SetData(bonusLst);
    }

    private MsgBoxDlg ShowBox()
    {
        return DlgMgr.Instance.ShowDlg("MsgBoxDlg", DlgGroup.Top).GetComponent<MsgBoxDlg>();
    }
}
