/*
 * Practice tab. For ids 302 and 303, Register adds a JumpMgr target that opens the matching dialog
 * and wires button Btn plus the id to jump there. As a result, button clicks and other jump paths
 * open these dialogs the same way. SetData refreshes this screen's red points.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 修炼页签：武功（302，技能树）、心法（303，功法），按钮 BtnXXX 与跳转 id 同号
/// 内力（301）的界面不在工程里，路径 "0&3&301" 停在本页
/// </summary>
public class DlgPractice : MonoBehaviour
{
    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        Register(pair, 302, () => DlgMgr.Instance.ShowDlg("SkillTreeDlg", DlgGroup.Middle).GetComponent<SkillTreeDlg>().SetData());
        Register(pair, 303, () => DlgMgr.Instance.ShowDlg("GongfaListDlg", DlgGroup.Middle).GetComponent<GongfaListDlg>().SetData());
        // Registered under the same name that SetData later performs, so the red points attach to
        // this transform.
        RedPointMgr.Instance.Register("DlgPractice", transform);
    }

    void Register(UICtrlPair pair, int id, Action open)
    {
        JumpMgr.Instance.Register(id, open);
        pair.GetCtrlComponent<Button>("Btn" + id).onClick.AddListener(() => JumpMgr.Instance.JumpTo(id.ToString(), true));
    }

    public void SetData()
    {
        RedPointMgr.Instance.Perform("DlgPractice");
    }
}
