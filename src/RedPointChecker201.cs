/*
 * Shows the point while player statistic "33" is below 10: a value of 9 flags and 10 clears.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker201 : RedPointChecker
{
    public RedPointChecker201(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        return PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("33") < 10;
    }
}
