/*
 * Shows the red point only until the helper reports its disposable entry as known, then always
 * returns false.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;

public class RedPointChecker4031 : RedPointChecker
{
    public RedPointChecker4031(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;
        if (!RedPointHelper.Instance.CheckKnown(info.disposable))
        {
            bValue = true;
        }

        return bValue;
    }
}
