/*
 * Flags when fatigue is below the phase limit plus FatigueLimitAdd and some course with a non-zero
 * CourseList value is available at the player's current age.
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
public class RedPointChecker307 : RedPointChecker
{
    public RedPointChecker307(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        Game.Config.PhaseInfo pinfo = Game.Config.ConfigMgr.Instance.GetPhaseInfo(player.Profile.Phase);
        //体力上限
        if (player.Profile.Fatigue >= pinfo.fatigue_limit + player.Profile.FatigueLimitAdd)
            return false;
        //无课
        if (player.Profile.CourseList.Count == 0)
            return false;

        int _cid = 0;
        Game.Config.CourseInfo _info = null;
        int age = player.Profile.Age;

        foreach (KeyValuePair<string, object> _kv in player.Profile.CourseList)
        {
            // 学习完成
            if ((int)_kv.Value == 0)
                continue;
            // Course ids are stored as string keys and parsed to int for the config lookup.
            _cid = int.Parse(_kv.Key);
            _info = Game.Config.ConfigMgr.Instance.GetCourseInfo(_cid);
            // The age window is half-open: appear 4 and disappear 8 covers ages 4 through 7.
            if (_info.age_appear <= age && age < _info.age_disappear)
            {
                return true;
            }
        }
        return false;
    }
}
