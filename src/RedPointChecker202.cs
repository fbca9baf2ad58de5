/*
 * Flags the normal shop while function 2 is active and no entry in it is sold out. A single
 * sold-out entry clears the point, and an empty shop flags.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
public class RedPointChecker202 : RedPointChecker
{
    public RedPointChecker202(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        // 是否开放
        if (!FuncActivateMgr.Instance.CheckFuncActive(2))
            return false;

        Container container = PlayerMgr.Instance.Player.GetShop((int)EmShopType.T_NORMAL_SHOP);
        foreach (Entity item in container.Values)
        {
            ShopData shop = item as ShopData;
            if (shop.SellOut)
                return false;
        }

        return true;
    }
}
