/*
 * Each class binds one CostMgr.Type value to a pair of steps. Check returns an empty string when
 * the deduction may go ahead, or a localized shortage message when it may not. Cost calls the
 * matching Sub method on player.Profile. CostMgr builds one instance of each class and picks it by
 * FuncType, so both methods are reached through CostMgr.Check and CostMgr.Cost. Only the Gem,
 * Money and DisbandCoin checks compare the balance with num; the others return an empty string
 * whatever the balance.
 */
using UnityEngine;
using DraroTia;
using Game.Config;

/// <summary>
/// 所有货币扣除的统一入口
/// </summary>
public class CostGemFunc : CostFunc
{
    /// <summary>
    /// FuncType is the dictionary key that CostMgr files this instance under, so it has to differ
    /// from every other CostFunc's value.
    /// </summary>
    public override int FuncType { get { return (int)CostMgr.Type.Gem; } }

    public override string Check(PlayerData player, int num)
    {
        // A balance equal to num passes: with 100 gems, num 100 gives an empty string and num 101
        // gives the shortage text.
        if (player.Profile.Gem < num)
            return LanguageMgr.Instance.GetText("COSTFUNCS_22", "元宝不足");
        return string.Empty;
    }

    public override void Cost(PlayerData player, int num)
    {
        // Cost does no check of its own, so the balance test above runs only if the caller calls
        // Check first.
        player.Profile.SubGem(num);
    }
}

public class CostFriendShipFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.FriendShip; } }
    public override string Check(PlayerData player, int num)
    {
        // Returns an empty string for any num, so this currency never blocks a deduction at the
        // check stage.
        return string.Empty;
    }

    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubFriendShip(num);
    }
}

public class CostMoneyFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.Money; } }

    public override string Check(PlayerData player, int num)
    {
        // Same rule as the gem check: the balance must be at least num.
        if (player.Profile.Money < num)
            return LanguageMgr.Instance.GetText("COSTFUNCS_52", "银两不足");
        return string.Empty;
    }

    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubMoney(num);
    }
}

public class CostPrestigeFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.Prestige; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }

    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubPrestige(num);
    }
}

public class CostSectExpFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.SectExp; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }
    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubSectExp(num);
    }
}

public class CostHeroExpFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.HeroExp; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }
    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubHeroExp(num);
    }
}

public class CostSoulFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.Soul; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }
    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubSoul(num);
    }
}

public class CostDisbandCoinFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.DisbandCoin; } }
    public override string Check(PlayerData player, int num)
    {
        // Fails only when the held DisbandCoin count is below num.
        if (player.Profile.DisbandCoin < num)
            return LanguageMgr.Instance.GetText("COSTFUNCS_127", "名帖不足");
        return string.Empty;
    }

    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubDisbandCoin(num);
    }
}

public class CostGuildCoinFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.GuildCoin; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }
    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubGuildCoin(num);
    }
}

public class CostPuzzleCoinFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.PuzzleCoin; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }
    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubPuzzleCoin(num);
    }
}

public class CostPvpCoinFunc : CostFunc
{
    public override int FuncType { get { return (int)CostMgr.Type.PvpCoin; } }
    public override string Check(PlayerData player, int num)
    {
        return string.Empty;
    }
    public override void Cost(PlayerData player, int num)
    {
        player.Profile.SubPvpCoin(num);
    }
}
