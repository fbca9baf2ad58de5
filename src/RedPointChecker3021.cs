/*
 * Reads a skill id from the "token" field of the passed Dbase. It flags when the player owns that
 * skill, its priv flag is false, and it is not yet checked.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker3021 : RedPointChecker
{
    public RedPointChecker3021(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        string skillid = db.QueryString("token");
        Skill skillData = (Skill)player.SkillMgr.Query(skillid);
        if (skillData == null)
            return false;
        if (skillData.priv == true)
            return false;

        return !skillData.IsCheck;
    }
}
