using System.Collections.Generic;
using Swift.Lib;
using Game.Config;
using DraroTia;
using DraroTia.Business;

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
