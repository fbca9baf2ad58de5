/*
 * Flags the second skill: it needs skill 1 held and skill 2 missing, then asks
 * HasFreeSkillForHero. Any other combination returns false.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker106 : RedPointChecker
{
    public RedPointChecker106(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;

        Hero hero = player.HeroMgr.GetHero();

        if (hero.HasSkill(1) && !hero.HasSkill(2))
        {
            bValue = bnCommonHelper.HasFreeSkillForHero(PlayerMgr.Instance.Player, hero);
        }

        return bValue;
    }
}
