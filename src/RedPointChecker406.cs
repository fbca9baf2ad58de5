/*
 * Flags the section passed as "id" only when it matches the saved NewSection preference, its
 * config exists, and the player's NeiliID is at least the section's require value.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;


public class RedPointChecker406 : RedPointChecker
{
    public RedPointChecker406(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        DraroTia.PlayerData player = PlayerMgr.Instance.Player;
        bool ret = true;

        if (PlayerPrefs.GetInt("NewSection") != db.QueryInt("id"))
            return false;
        MapSectionInfo minfo = Game.Config.ConfigMgr.Instance.GetMapSectionInfo(db.QueryInt("id"));
        if (minfo == null)
            return false;

        if (player.Profile.NeiliID < minfo.require)
            ret = false;
        return ret;
    }
}
