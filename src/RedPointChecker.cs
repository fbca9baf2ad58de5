/*
 * Decides whether a red point should be lit. The base checker lights when any point listed in its
 * config's sub_id is lit. It looks each id up through mgr and recurses into that checker with the
 * same db. The numbered subclasses replace the rule for one point id, and RedPointMgr picks them
 * up by class name when it builds its checkers.
 */
using System.Collections.Generic;
using Swift.Lib;
using Game.Config;
using DraroTia;
using DraroTia.Business;

/// <summary>
/// 红点检测器：默认检查 sub_id 里的子红点，有一个亮即亮
/// </summary>
public class RedPointChecker
{
    /// <summary>
    /// Config row for this point, loaded by id in the constructor; mgr is assigned afterwards by
    /// RedPointMgr.Init and must be set before DoCheck runs.
    /// </summary>
    public RedPointInfo info;
    public IRedPointMgr mgr;

    protected PlayerData player
    {
        get { return PlayerMgr.Instance.Player; }
    }

    public RedPointChecker(int rpid)
    {
        info = ConfigMgr.Instance.GetRedPointInfo(rpid);
    }

    public virtual bool DoCheck(Dbase db)
    {
        // Stops at the first lit child; ids with no checker are skipped, so an unknown sub id
        // counts as unlit.
        foreach (int id in ConfigHelper.SplitToIntList(info.sub_id))
        {
            RedPointChecker checker = mgr.GetChecker(id);
            if (checker != null && checker.DoCheck(db))
            {
                return true;
            }
        }
        return false;
    }
}

public class RedPointChecker501 : RedPointChecker
{
    public RedPointChecker501(int rpid):base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(5, false))
        {
            return false;
        }

        // Needs a db that carries the item's token. Stuff ids 7 and 8 are excluded here and also
        // in RedPointMgr.OnSyncPlayerData, so keep the two in step.
        string token = db.QueryString("token");
        Stuff sf = (Stuff)player.StuffMgr.Query(token);

        if (sf == null)
        { return false; }

        if (sf.id == 7 || sf.id == 8)
        { return false; }

        if (!bnCommonHelper.IsCondGpActive(PlayerMgr.Instance.Player, sf.stInfo.condition))
        { return false; }

        return sf.CanUse();
    }
}

public class RedPointChecker502 : RedPointChecker
{
    public RedPointChecker502(int rpid):base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(504, false))
        {
            return false;
        }

        List<int> listt = EquipSubtypeDefine.GetAllTypes();
        return bnCommonHelper.CheckCanCompose(PlayerMgr.Instance.Player, listt, 100, false);

    }
}
