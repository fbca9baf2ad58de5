/*
 * Looks up a skill by the "gid" field and flags it when it is owned, its priv is false, and it is
 * not checked.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
public class RedPointChecker3071 : RedPointChecker
{
    public RedPointChecker3071(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        int gid = db.QueryInt("gid");
        Skill skillData = player.SkillMgr.GetSkill_gid(gid);
        if (skillData == null)
            return false;
        if (skillData.priv)
            return false;
        return !skillData.IsCheck;
    }
}
