/*
 * Flags when function 303 is active, GongfaPoint is at least 100, and checker 3031 reports true
 * for any gongfa in the player's GongfaList. Each gongfa id reaches that checker through a shared
 * Dbase under "gfid".
 */
using System.Collections.Generic;
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;
public class RedPointChecker303 : RedPointChecker
{
    public RedPointChecker303(int rpid) : base(rpid)
    {

    }

    // 如果存在可升级的功法返回true
    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(303))
            return false;

        //参悟点不足时 不提示 降低运算消耗
        if(player.GrowProfile.GongfaPoint < 100)
            return false;

        bool bValue = false;
        int gfid = 0;
        // One Dbase is reused across the loop, with Set overwriting gfid each time, so the
        // delegated checker always sees the current id.
        Dbase tmp = new Dbase();
        tmp.Add("gfid",0);
        RedPointChecker cker = mgr.GetChecker(3031);
        if (cker != null)
        {
            foreach (KeyValuePair<string, object> pair in player.GrowProfile.GongfaList)
            {
                gfid = int.Parse(pair.Key);
                tmp.Set("gfid", gfid);
                if (cker.DoCheck(tmp))
                {
                    bValue = true;
                    break;
                }
            }
        }
        return bValue;
    }
}
