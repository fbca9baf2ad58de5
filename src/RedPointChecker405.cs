/*
 * Flags the section saved under the NewSection preference when it is not section 1, has map
 * section config, and the player's NeiliID meets its require value. A missing key or config
 * returns false.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;

public class RedPointChecker405 : RedPointChecker
{
    public RedPointChecker405(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!PlayerPrefs.HasKey("NewSection"))
            return false;
        int secid = PlayerPrefs.GetInt("NewSection");
        if (secid == 1)
            return false;
        MapSectionInfo minfo = Game.Config.ConfigMgr.Instance.GetMapSectionInfo(secid);
        if (minfo == null)
            return false;
        if (PlayerMgr.Instance.Player.Profile.NeiliID >= minfo.require)
            return true;
        return false;
    }
}
