/*
 * Delegates to checker 4031, so it follows that checker's own known state; an unregistered checker
 * gives false.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
public class RedPointChecker4032 : RedPointChecker
{
    public RedPointChecker4032(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {

        RedPointChecker checker = mgr.GetChecker(4031);
        if (checker != null)
        {
            return checker.DoCheck(db);
        }
        return false;
    }
}
