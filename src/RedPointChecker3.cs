/*
 * Narrows the base red point check so it only stays true when the player's profile age is at least
 * 8; for example, age 7 clears it.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker3 : RedPointChecker
{
    public RedPointChecker3(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = base.DoCheck(db);
        if (bValue == true)
        {
            bValue = (PlayerMgr.Instance.Player.Profile.Age >= 8);
        }
        return bValue;
    }
}
