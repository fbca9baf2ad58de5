/*
 * Flags while function 404 is active and the value of TimeUtil.GetTime minus the profile's
 * AFKLastGetTime exceeds 300000.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;


public class RedPointChecker404 : RedPointChecker
{
    public RedPointChecker404(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(404))
            return false;

        return (Swift.TimeUtil.GetTime() - player.Profile.AFKLastGetTime > 300000);
    }
}
