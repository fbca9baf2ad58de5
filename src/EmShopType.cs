/// <summary>
/// 商店类型：与 PlayerData.GetShop(type) 的 shop0/shop1/shop2 同号
/// </summary>
public enum EmShopType
{
    T_BUY_GEM_SHOP = 0,     //金币集市
    T_NORMAL_SHOP = 1,      //银币集市
    T_DBCOIN_SHOP = 2,      //名帖集市
}
