/*
 * Flags when function 302 is active and one of two things holds. Either the next skill tree floor
 * exists and its condition group is active, or some configured skill tree group has a learnable
 * skill.
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;
public class RedPointChecker302 : RedPointChecker
{
    public RedPointChecker302(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(302))
            return false;

        // 如果还存在下一层
        if (!bnCommonHelper.IsSkTreeAllOpen(player))
        {
            // The next floor is the current floor plus one, so a current floor of 2 checks floor
            // 3. A missing config for that floor falls through to the group scan.
            int nNextFloor = bnCommonHelper.GetCurSkillFloor(player) + 1;
            SkillTreeFloorInfo info = ConfigMgr.Instance.GetSkillTreeFloorInfo(nNextFloor);
            if (info != null && bnCommonHelper.IsCondGpActive(player, info.condition))
            {
                return true;
            }
        }

        //检查技能组是否可学习功法
        Dictionary<int, SkillTreeInfo> infos = ConfigMgr.Instance.GetSkillTreeInfos();
        // Returns on the first learnable group; an empty config dictionary gives false.
        foreach (SkillTreeInfo item in infos.Values)
        {
            if (bnCommonHelper.CanSkillLearned(player, item.skill_group))
            {
                return true;
            }
        }

        return false;
    }
}
