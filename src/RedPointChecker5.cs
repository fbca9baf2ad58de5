/*
 * Flags when function 5 is active and either the base check passes or the player holds some usable
 * stuff. Usable here means unused, count above zero, not id 7 or 8, and condition group active.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;

public class RedPointChecker5 : RedPointChecker
{
    public RedPointChecker5(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(5))
            return false;

        if (base.DoCheck(db))
            return true;

        foreach (Entity item in PlayerMgr.Instance.Player.StuffMgr.Values)
        {
            Stuff stuff = item as Stuff;
            if (stuff.Used)
                continue;
            if (stuff.Count == 0)
                continue;
            if (stuff.id == 7 || stuff.id == 8)        // 7强化石香油 8进阶石香油
                continue;
            if (!DraroTia.Business.bnCommonHelper.IsCondGpActive(PlayerMgr.Instance.Player, stuff.stInfo.condition))
                continue;

            // CanUse is only called for items that passed every earlier filter, and the first true
            // result returns.
            if (stuff.CanUse())
                return true;
        }

        return false;
    }
}
