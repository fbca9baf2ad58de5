/*
 * Flags only while age is non-negative. Before the point is known it shows outright; afterwards it
 * shows only when some entry of the GrowProfile ExpectList has status "s" equal to 2.
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker306 : RedPointChecker
{
    public RedPointChecker306(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (PlayerMgr.Instance.Player.Profile.Age < 0)
            return false;

        bool ret = false;

        if (!RedPointHelper.Instance.CheckKnown(info.disposable))
        {
            ret = (PlayerMgr.Instance.Player.Profile.Age >= 0);
        }
        else
        {
            Dbase dic = PlayerMgr.Instance.Player.GrowProfile.ExpectList;
            foreach (System.Collections.Generic.KeyValuePair<string, object> kv in dic)
            {
                // Each ExpectList value is cast to Dbase, and the first status of 2 returns at
                // once.
                Dbase item = (Dbase)(kv.Value);
                int status = item.QueryInt("s");
                if (status == 2) return true;

            }
        }
        return ret;
    }
}
