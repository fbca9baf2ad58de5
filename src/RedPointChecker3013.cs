/*
 * Flags when function 301 is active, the profile still has DrugTimes above zero, and some held
 * stuff of type 6 has a level_id no higher than the current Neili level's level_id.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;

public class RedPointChecker3013 : RedPointChecker
{
    public RedPointChecker3013(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(301))
            return false;

        if (player.Profile.DrugTimes > 0)
        {
            Game.Config.NeiliInfo curNeiliInfo = Game.Config.ConfigMgr.Instance.GetNeiliInfo(PlayerMgr.Instance.Player.Profile.NeiliID);
            // Returns on the first match, so the iteration order does not change the result.
            foreach (Entity _entity in player.StuffMgr.Values)
            {
                Stuff _stuff = _entity as Stuff;
                if (_stuff.stInfo.type == 6 && _stuff.stInfo.level_id <= curNeiliInfo.level_id)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
