/*
 * Applies the same two-mode check to the tower. It needs main stage 261 or higher, a tower stage
 * that IsLastStage with argument 2 does not report final, and statistic "103" below 50.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker402 : RedPointChecker
{
    public RedPointChecker402(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (PlayerMgr.Instance.Player.Profile.MainStage < 261)
            return false;

        if (ConfigHelper.IsLastStage(PlayerMgr.Instance.Player.Profile.TowerStage, 2))
            return false;

        if (PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("103") >= 50)
            return false;

        bool ret = false;
        if (db != null && db.QueryInt("nl") == 1)   //内力调用
        {
            int cur = PlayerMgr.Instance.Player.Profile.GetNeiliVal();
            int require = ConfigHelper.GetNpcNeili(PlayerMgr.Instance.Player.Profile.TowerStage);
            // In Neili mode the comparison with the tower stage's NPC requirement is strictly
            // greater.
            ret = (cur > require);
        }
        else        //通常调用
        {
            if (!RedPointHelper.Instance.CheckKnown(info.disposable))
            {
                ret = PlayerMgr.Instance.Player.Profile.MainStage >= 261;
            }
            else
            {
                // In normal mode, once the point is known, the TowerDaily stamp decides; without a
                // saved stamp the result stays false.
                if (PlayerPrefs.HasKey("TowerDaily"))
                {
                    long utime = long.Parse(PlayerPrefs.GetString("TowerDaily"));
                    ret = (utime <= player.Profile.LastMorningRefreshTime);
                }
            }
        }
        return ret;
    }
}
