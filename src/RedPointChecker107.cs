/*
 * Flags the third skill: only when skills 1 and 2 are held and skill 3 is missing does
 * HasFreeSkillForHero decide. Otherwise the result is false.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker107 : RedPointChecker
{
    public RedPointChecker107(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;

        Hero hero = player.HeroMgr.GetHero();

        if (hero.HasSkill(1) && hero.HasSkill(2) && !hero.HasSkill(3))
        {
            bValue = bnCommonHelper.HasFreeSkillForHero(PlayerMgr.Instance.Player, hero);
        }

        return bValue;
    }
}
