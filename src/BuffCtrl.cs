/*
 * Shows one battle buff icon. SetData sets the icon, the stack count and the remaining rounds.
 * Each OnSwitchRound call counts the rounds down by one, never below zero.
 */
using Game.Config;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗中的一个Buff图标：叠加层数与剩余回合
/// </summary>
public class BuffCtrl : MonoBehaviour
{
    private Image imgIcon;
    private Text txtMul;
    private Text txtRound;

    private int round;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        imgIcon = uiPair.GetCtrlComponent<Image>("Icon");
        txtMul = uiPair.GetCtrlComponent<Text>("MulTxt");
        txtRound = uiPair.GetCtrlComponent<Text>("RoundTxt");
    }

    public void SetData(int id, int multiple, int round)
    {
        BuffInfo info = ConfigMgr.Instance.GetBuffInfo(id);
        if (info != null)
        {
            imgIcon.sprite = IconMgr.GetBuff(info.icon);
        }
        // A stack of 1 or less shows no number, so only stacks of 2 or more are labelled.
        txtMul.text = multiple > 1 ? multiple.ToString() : string.Empty;
        this.round = round;
        ShowRound();
    }

    //回合结束，剩余回合减一
    public void OnSwitchRound()
    {
        if (round > 0)
        {
            round--;
        }
        ShowRound();
    }

    private void ShowRound()
    {
        // At zero the round text goes blank; for example, a 2-round buff is blank after two
        // switches.
        txtRound.text = round > 0 ? round.ToString() : string.Empty;
    }
}
