/// <summary>
/// 道具种类（ItemInfo.type）
/// </summary>
public enum STUFF_TYPE
{
    ST_EQUIP = 100,         //装备
    ST_TRADE_LOCK = 101,    //不入背包的道具
}
