/// <summary>
/// 战斗回放动作类型：数值与 ReportType 相同，SWITCH_ROUND 为 BattleDlg 插入的回合标记
/// </summary>
public enum ActionType
{
    ATTACK = 1,
    PLAY_SKILL = 2,
    NEW_BUFF = 3,
    REMOVE_BUFF = 4,
    CLEAR_BUFF = 5,
    BUFF_DMG = 6,
    HEAL = 7,
    CHANGE_ENERGY = 8,
    GET_HURT = 9,
    SWITCH_ROUND = 100,
}
