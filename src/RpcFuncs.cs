/// <summary>
/// 以名字调用的协议号（其余界面直接写数字）
/// </summary>
public enum RpcFuncs
{
    RecevieActivityReward = 3301,           //领取日常活跃度奖励 {para}
    RecevieActivityWeeklyReward = 3302,     //领取周活跃度奖励 {para}
    ReceiveExp = 3920,                      //领取期望奖励 {id}，同 ExpectDlg
    ReceiveTargetReward = 3921,             //领取进阶目标奖励
}
