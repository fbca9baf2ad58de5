/*
 * Flags when function 304 is active and some configured sign day has arrived but its bit in the
 * profile's Sign mask is still clear.
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;

public class RedPointChecker304 : RedPointChecker
{
    public RedPointChecker304(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(304))
            return false;

        Dictionary<int, Game.Config.SignInfo> infos = Game.Config.ConfigMgr.Instance.GetSignInfos();

        System.DateTime now = Swift.TimeUtil.GetTodayDate();
        System.DateTime reg = Swift.TimeUtil.GetDateTime(player.Profile.RegisterTime);
        // The day count includes the registration day, so registering today gives curDays 1. Day 3
        // is then not due (delta 2); once due, it tests mask value 8.
        int curDays = Swift.TimeUtil.DaysBetweenTwoDateTime(reg, now) + 1;

        foreach (int day in infos.Keys)
        {
            int delta = day - curDays;
            if (delta <= 0 && ((player.Profile.Sign & (1 << day)) == 0))
            {
                return true;
            }
        }
        return false;
    }
}
