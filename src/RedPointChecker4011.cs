/*
 * Decides a point from age 10 until IsLastStage reports the main stage final for argument 1, in
 * two modes chosen by the Dbase. An "nl" of 1 compares Neili against the stage NPC; otherwise the
 * known flag and the ChallengeDaily stamp decide.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;
public class RedPointChecker4011 : RedPointChecker
{
    public RedPointChecker4011(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (PlayerMgr.Instance.Player.Profile.Age < 10)
            return false;

        if (ConfigHelper.IsLastStage(PlayerMgr.Instance.Player.Profile.MainStage, 1))
            return false;

        bool ret = false;

        // A null Dbase takes the normal path.
        if (db != null && db.QueryInt("nl") == 1)          //内力调用
        {
            int cur = PlayerMgr.Instance.Player.Profile.GetNeiliVal();
            int require = ConfigHelper.GetNpcNeili(PlayerMgr.Instance.Player.Profile.MainStage);
            // The comparison is strictly greater, so Neili equal to the requirement, such as 500
            // against 500, does not flag.
            ret = (cur > require);
        }
        else     //通常调用
        {

            if (!RedPointHelper.Instance.CheckKnown(info.disposable))
            {
                ret = (PlayerMgr.Instance.Player.Profile.Age >= 10);
            }
            else
            {
                if (PlayerPrefs.HasKey("ChallengeDaily"))
                {
                    long utime = long.Parse(PlayerPrefs.GetString("ChallengeDaily"));
                    ret = (utime <= player.Profile.LastMorningRefreshTime);
                }
            }
        }
        return ret;
    }
}
