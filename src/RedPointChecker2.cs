/*
 * Shows nothing unless function 2 is active, and then returns true if the base check passes.
 * Otherwise, before the point is known, activation alone flags it. Once the point is known, it
 * flags on a daily shop refresh or on checker 201.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker2 : RedPointChecker
{
    public RedPointChecker2(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        // 是否开放
        if (!FuncActivateMgr.Instance.CheckFuncActive(2))
            return false;

        bool bValue = base.DoCheck(db);
        if (bValue)
            return true;

        if (!RedPointHelper.Instance.CheckKnown(info.disposable))
        {
            // The earlier gate already confirmed activation, so an unseen point always shows here.
            bValue = FuncActivateMgr.Instance.CheckFuncActive(2);
            return bValue;
        }
        else
        {
            // 商店刷新
            if (PlayerPrefs.HasKey("marketdaily"))
            {
                // The saved stamp is parsed as a long, and a stamp at or before the last morning
                // refresh flags the point.
                long utime = long.Parse(PlayerPrefs.GetString("marketdaily"));
                if (utime <= player.Profile.LastMorningRefreshTime)
                    bValue = true;
            }
            if (!bValue)
            {
                // Checker 201 is consulted only when the refresh test did not flag; if it is not
                // registered, the result stays false.
                RedPointChecker checker = mgr.GetChecker(201);
                if (checker != null)
                    bValue = checker.DoCheck(db);
            }
        }
        return bValue;
    }
}
