/*
 * Flags when function 4 is active and the base check passes, or from age 10 onward. Before the
 * point is known, age alone flags it; after that, the ChallengeDaily stamp must be at or before
 * the last morning refresh.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
public class RedPointChecker4 : RedPointChecker
{
    public RedPointChecker4(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(4))
            return false;

        bool bValue = base.DoCheck(db);
        if (bValue)
            return bValue;

        if (PlayerMgr.Instance.Player.Profile.Age < 10)
            return false;

        if (!RedPointHelper.Instance.CheckKnown(info.disposable))
        {
            bValue = PlayerMgr.Instance.Player.Profile.Age >= 10;
        }
        else
        {
            if (PlayerPrefs.HasKey("ChallengeDaily"))
            {
                // With no saved ChallengeDaily stamp, a known point stays false.
                long utime = long.Parse(PlayerPrefs.GetString("ChallengeDaily"));
                bValue = utime <= player.Profile.LastMorningRefreshTime;
            }
        }
        return bValue;
    }
}
