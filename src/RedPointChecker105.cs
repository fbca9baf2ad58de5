/*
 * Flags the first skill slot: only a hero missing skill 1 can show it, and HasFreeSkillForHero
 * then decides.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker105 : RedPointChecker
{
    public RedPointChecker105(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;
        Hero hero = player.HeroMgr.GetHero();
        // A hero that already holds skill 1 never shows this point.
        if (!hero.HasSkill(1))
        {
            bValue = bnCommonHelper.HasFreeSkillForHero(PlayerMgr.Instance.Player, hero);
        }
        return bValue;
    }
}
