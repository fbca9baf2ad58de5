/*
 * Flags while function 301 is active and the profile's TiaoxiTimes count is above zero.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;

public class RedPointChecker3014 : RedPointChecker
{
    public RedPointChecker3014(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(301))
            return false;

        return (player.Profile.TiaoxiTimes > 0);
    }
}
