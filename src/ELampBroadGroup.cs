/// <summary>
/// 走马灯分组（lamp 表 group）
/// </summary>
public enum ELampBroadGroup
{
    NewMenPai = 1,      // 摆平新门派
}
