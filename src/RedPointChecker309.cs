/*
 * Flags when function 309 is active and CheckCanCompose reports a composition is possible across
 * every subtype from EquipSubtypeDefine.GetAllTypes, passing 100 and true unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker309 : RedPointChecker
{
    public RedPointChecker309(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(309))
            return false;

        List<int> typelist = EquipSubtypeDefine.GetAllTypes();

        return bnCommonHelper.CheckCanCompose(PlayerMgr.Instance.Player, typelist, 100, true);
    }
}
