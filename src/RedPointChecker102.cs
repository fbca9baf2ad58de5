/*
 * Flags equipment slot 2 of the player's hero. When the slot is occupied, the equipped item's
 * force score becomes the bar that HasBetterEquipForHero must beat. When the slot is empty,
 * HasFreeEquipForHero decides.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker102 : RedPointChecker
{
    public RedPointChecker102(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;

        Hero hero = player.HeroMgr.GetHero();

        if (hero.HasEquip(2))
        {
            Stuff _info = (Stuff)player.StuffMgr.Query(hero.GetEquip(2));
            // If the equipped id has no matching stuff entry, the result stays false.
            if (_info != null)
            {
                int compare = bnCommonHelper.ForceScoreCalc_Equip(_info.id);
                bValue = bnCommonHelper.HasBetterEquipForHero(PlayerMgr.Instance.Player, 2, compare);
            }
        }
        else
        {
            bValue = bnCommonHelper.HasFreeEquipForHero(PlayerMgr.Instance.Player, 2);
        }
        return bValue;
    }
}
