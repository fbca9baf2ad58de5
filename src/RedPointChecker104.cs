/*
 * Flags equipment slot 4 of the player's hero. When the slot is occupied, the equipped item's
 * force score becomes the bar that HasBetterEquipForHero must beat. When the slot is empty,
 * HasFreeEquipForHero decides.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;

public class RedPointChecker104 : RedPointChecker
{
    public RedPointChecker104(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        bool bValue = false;

        Hero hero = player.HeroMgr.GetHero();

        if (hero.HasEquip(4))
        {
            Stuff _info = (Stuff)player.StuffMgr.Query(hero.GetEquip(4));
            // If the equipped id has no matching stuff entry, the result stays false.
            if (_info != null)
            {
                int compare = bnCommonHelper.ForceScoreCalc_Equip(_info.id);
                bValue = bnCommonHelper.HasBetterEquipForHero(PlayerMgr.Instance.Player, 4, compare);
            }
        }
        else
        {
            bValue = bnCommonHelper.HasFreeEquipForHero(PlayerMgr.Instance.Player, 4);
        }

        return bValue;
    }
}
