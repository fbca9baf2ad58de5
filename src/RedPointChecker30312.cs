/*
 * Delegates to checker 30311 with the same Dbase and returns false when that checker is not
 * registered.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;
public class RedPointChecker30312 : RedPointChecker
{
    public RedPointChecker30312(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        RedPointChecker checker = mgr.GetChecker(30311);
        if (checker != null)
        {
            return checker.DoCheck(db);
        }
        return false;
    }
}
