/*
 * Flags equipment slot 6 of the player's hero. An occupied slot compares against the equipped
 * item's force score through HasBetterEquipForHero, and an empty slot asks HasFreeEquipForHero.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker109 : RedPointChecker
{
    public RedPointChecker109(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;
        Hero hero = player.HeroMgr.GetHero();
        // Slot index used by every lookup below; the other slot checkers repeat this logic with a
        // different index.
        int pos = 6;
        if (hero.HasEquip(pos))
        {
            Stuff _info = (Stuff)player.StuffMgr.Query(hero.GetEquip(pos));
            if (_info != null)
            {
                int compare = bnCommonHelper.ForceScoreCalc_Equip(_info.id);
                bValue = bnCommonHelper.HasBetterEquipForHero(PlayerMgr.Instance.Player, pos, compare);
            }
        }
        else
        {
            bValue = bnCommonHelper.HasFreeEquipForHero(PlayerMgr.Instance.Player, pos);
        }

        return bValue;

    }
}
