/*
 * Flags from age 4 onward. An unknown point shows outright, and a known one only when some course
 * whose CourseList value is not 1 is open at the current age and costs no more than the player's
 * Money.
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker308 : RedPointChecker
{
    public RedPointChecker308(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (PlayerMgr.Instance.Player.Profile.Age < 4)
            return false;

        bool ret = false;

        if (!RedPointHelper.Instance.CheckKnown(info.disposable))
        {
            ret = (PlayerMgr.Instance.Player.Profile.Age >= 4);
        }
        else
        {
            Dbase dic = player.Profile.CourseList;
            int cid = 0;
            Game.Config.CourseInfo cinfo;
            int age = PlayerMgr.Instance.Player.Profile.Age;

            foreach (KeyValuePair<string, object> kv in dic)
            {
                if ((int)kv.Value == 1)
                {
                    continue;
                }
                cid = int.Parse(kv.Key);
                cinfo = ConfigMgr.Instance.GetCourseInfo(cid);
                // The age window is half-open: appear 4 and disappear 6 includes ages 4 and 5. An
                // affordable course, such as cost 50 with Money 50, returns true.
                if (cinfo.age_appear <= age && age < cinfo.age_disappear)
                {
                    if (cinfo.cost_value <= player.Profile.Money)
                        return true;
                }
            }
        }
        return ret;
    }
}
