/*
 * Decides whether the gongfa named by "gfid" can advance. It fails when progress is full, when the
 * gongfa is inactive and its condition group is unmet, or when the next point's cost cannot be
 * paid.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
using DraroTia.Business;
using Game.Config;

public class RedPointChecker30311 : RedPointChecker
{
    /// <summary>
    /// Item whose held count is compared with item_num when the next point is a key point.
    /// </summary>
    private const int ItemID = 3201;
    public RedPointChecker30311(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        int gfid = db.QueryInt("gfid");
        int proc = player.GrowProfile.GetGongfaProgress(gfid);
        if (ConfigHelper.IsGongfaFull(gfid, proc))
        {
            return false;
        }
        GongfaInfo gfinfo = ConfigMgr.Instance.GetGongfaInfo(gfid);
        if (!bnCommonHelper.IsGongfaActive(proc) && !bnCommonHelper.IsCondGpActive(player, gfinfo.condition))
        {
            return false;
        }
        // The next point id is derived from the gongfa grade and current progress, then used to
        // fetch that point's cost.
        int npid = bnCommonHelper.GetNextGongfaPoint(gfinfo.grade, proc);
        GongfaEffectInfo geinfo = ConfigMgr.Instance.GetGongfaEffectInfo(npid);
        // Key points cost held items of ItemID, while other points cost GongfaPoint; a cost of 120
        // against 100 points returns false.
        if (geinfo.key_point == 1)
        {
            if (geinfo.item_num > bnCommonHelper.GetStuffCount(player, ItemID))
            {
                return false;
            }
        }
        else
        {
            if (geinfo.gongfa_point > player.GrowProfile.GongfaPoint)
            {
                return false;
            }
        }
        return true;
    }
}
