/*
 * Flags when function 301 is active and the player can advance from the current Neili level to the
 * next one. Experience must reach the current level's exp, and if the next level names an item
 * cost, enough of that item must be held.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker3011 : RedPointChecker
{
    public RedPointChecker3011(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(301))
            return false;

        int curNeiliLevelId = player.Profile.NeiliID;
        int nextNeiliLevelId = curNeiliLevelId + 1;

        NeiliInfo curNeiliInfo = ConfigMgr.Instance.GetNeiliInfo(curNeiliLevelId);
        NeiliInfo nextNeiliInfo = ConfigMgr.Instance.GetNeiliInfo(nextNeiliLevelId);

        // A missing config for either id returns false, for example when id plus one has no entry.
        if (curNeiliInfo == null || nextNeiliInfo == null)
            return false;

        if (player.Profile.NeiliExp >= curNeiliInfo.exp)
        {
            // An item id or count of zero or less means no item cost, so the experience check
            // alone decides.
            if (nextNeiliInfo.item_id > 0 && nextNeiliInfo.item_num > 0)
            {
                return bnCommonHelper.GetStuffCount(player, nextNeiliInfo.item_id, false) >= nextNeiliInfo.item_num;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
}
