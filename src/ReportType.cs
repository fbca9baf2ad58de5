/// <summary>
/// 战报动作类型：数值与 ActionTypeDefine 相同，BattleDlg 按 ActionType 读取
/// </summary>
public enum ReportType
{
    Spiltter = 0,       //分隔符
    Attack = 1,         //常规攻击
    Skill = 2,          //技能
    Buff = 3,           //附加Buff
    RemoveBuff = 4,     //消除Buff
    ClearBuff = 5,      //清除所有Buff
    BuffDamage = 6,     //Buff导致的生命变化
    Heal = 7,           //加血
    Energy = 8,         //内元变化
    Damage = 9,         //受伤
    Neili = 10,         //内力比拼
}
