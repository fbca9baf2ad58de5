/*
 * Global game settings: compile-time constants plus static fields filled from a serialized Dbase
 * config. LoadConstDb must run before the static fields are read; it reads
 * Configs/SCShare/GlobalConst.txt through JsonHelper, and RefreshValue copies each named entry
 * into its field. Until then those fields keep their initial values of 0 or null.
 */
using Swift;
using Swift.Lib;

public static class GlobalConst {
    public const int Ver = 205;

    public const string QQ = "123456789";
    public const string QQLink = "https://community.example/join";

    public const int MaxHeroCount = 200;
    public const int StarValue = 5;

    public const int EndlessPlan = 15;//无限计划

    /// <summary>
    /// The Soup_ codes run down by one, from 3034 to 3030, as the index rises.
    /// </summary>
    public const int Soup_1 = 3034;                // 重置次数特效
    public const int Soup_2 = 3033;                // 继承提升80%
    public const int Soup_3 = 3032;                // 继承提升60%
    public const int Soup_4 = 3031;                // 继承提升40%
    public const int Soup_5 = 3030;                // 继承提升20%

    /// <summary>
    /// The _Val constants fall from 30 to 1 as the index rises, in the same order as the codes
    /// above.
    /// </summary>
    public const int Soup_1_Val = 30;               // 重置次数加成
    public const int Soup_2_Val = 20;
    public const int Soup_3_Val = 10;               // 10婆婆
    public const int Soup_4_Val = 5;               // 5婆婆
    public const int Soup_5_Val = 1;

    public const int BagCapacity = 300;


    public const int GemRefreshCost = 3204;

    /// <summary>
    /// 跳转：领取挂机收益（同功能解锁 id）
    /// </summary>
    public const int JumpToOfflineWork = 606;

    /// <summary>
    /// Item types (ItemInfo.type). The Slot kinds of idle output mirror BonusType.AFK_*.
    /// </summary>
    public enum StuffType
    {
        CoinSlot = 31,
        GemSlot = 32,
        HomeCoinSlot = 33,
        GongfaPointSlot = 34,
        EquipSlot = 100,
    }

    /// <summary>
    /// Bonus kinds of idle output, as BonusType numbers them.
    /// </summary>
    public enum StuffId
    {
        Gem = 1,
        Money = 3,
        Energy = 8,
        GongfaPoint = 12,
    }

    /// <summary>
    /// State of a map cell or section as the map shows it; a higher state spreads one lower to the
    /// cells it unlocks.
    /// </summary>
    public enum CellState
    {
        Inactive = 0,
        Conquering = 1,
        Conquered = 2,
        Passed = 3,
    }

    /// <summary>
    /// A map section's value in the profile's Sections (0 when absent).
    /// </summary>
    public enum MapSectionState
    {
        Inactive = 0,
        Complete = 1,
        Active = 2,
    }

    public enum OnOffState
    {
        On = 1,
    }

    public enum SkillRank
    {
        r0 = 0,
    }

    // NOTE : 修改配置要通知远程，否则可能出问题
    public static int FrozenFlag = 0;
    /// <summary>
    /// These fields are not readonly and are overwritten on every LoadConstDb call, so FrozenFlag's
    /// initial 0 holds only before the first load.
    /// </summary>
    public static int LotteryOneCost;
    public static int LotteryTenCost;
    public static int LotteryCampOneCost;
    public static int LotteryCampTenCost;
    public static int AfkCycleTime;
    public static int AfkMaxTime;
    public static int SpeedUpStage;
    public static int SpeedUp4AmpStage;
    public static int SkipStage;
    public static int NormalShopRefresh;
    public static int DisbandShopRefresh;
    public static int NormalShopTime;
    public static int DisbandShopTime;
    public static int WineShopUnlock;
    public static int UpgradeUnlock;
    public static int MarketUnlock;
    public static int CampLotteryUnlock;
    public static int ForceShowUnlock;
    public static int TrainUnlock;
    public static int ResearchUnlock;
    /// <summary>
    /// NpcPowerAmp is the only float field and is read with QueryFloat; HeroSlotOpen is the only
    /// array field.
    /// </summary>
    public static float NpcPowerAmp;
    public static int AutoBatStage;
    public static int AutoBatCost;
    public static int[] HeroSlotOpen;
    public static int NeiLiCycle;
    public static int FatigueRecoveryCycle;
    public static int NeiliStartAge;

    public static Swift.Lib.Dbase ConstDb;
    /// <summary>
    /// Calling it again reloads the file and overwrites every field.
    /// </summary>
    public static void LoadConstDb() {
        ConstDb = JsonHelper.ReadSingleConfig<Dbase>("SCShare/GlobalConst");
        RefreshValue();
    }

    /// <summary>
    /// Each field is read by a key equal to its own name, so renaming a field here needs a matching
    /// key in the config.
    /// </summary>
    private static void RefreshValue() {
        FrozenFlag = ConstDb.QueryInt("FrozenFlag");
        LotteryOneCost = ConstDb.QueryInt("LotteryOneCost");
        LotteryTenCost = ConstDb.QueryInt("LotteryTenCost");
        LotteryCampOneCost = ConstDb.QueryInt("LotteryCampOneCost");
        LotteryCampTenCost = ConstDb.QueryInt("LotteryCampTenCost");
        AfkCycleTime = ConstDb.QueryInt("AfkCycleTime");
        AfkMaxTime = ConstDb.QueryInt("AfkMaxTime");
        SpeedUpStage = ConstDb.QueryInt("SpeedUpStage");
        SpeedUp4AmpStage = ConstDb.QueryInt("SpeedUp4AmpStage");
        SkipStage = ConstDb.QueryInt("SkipStage");
        NormalShopRefresh = ConstDb.QueryInt("NormalShopRefresh");
        DisbandShopRefresh = ConstDb.QueryInt("DisbandShopRefresh");
        NormalShopTime = ConstDb.QueryInt("NormalShopTime");
        DisbandShopTime = ConstDb.QueryInt("DisbandShopTime");
        WineShopUnlock = ConstDb.QueryInt("WineShopUnlock");
        UpgradeUnlock = ConstDb.QueryInt("UpgradeUnlock");
        MarketUnlock = ConstDb.QueryInt("MarketUnlock");
        CampLotteryUnlock = ConstDb.QueryInt("CampLotteryUnlock");
        ForceShowUnlock = ConstDb.QueryInt("ForceShowUnlock");
        TrainUnlock = ConstDb.QueryInt("TrainUnlock");
        ResearchUnlock = ConstDb.QueryInt("ResearchUnlock");
        NpcPowerAmp = ConstDb.QueryFloat("NpcPowerAmp");
        AutoBatStage = ConstDb.QueryInt("AutoBatStage");
        AutoBatCost = ConstDb.QueryInt("AutoBatCost");
        HeroSlotOpen = ConstDb.QueryArray<int>("HeroSlotOpen"); ;
        NeiLiCycle = ConstDb.QueryInt("NeiLiCycle");
        FatigueRecoveryCycle = ConstDb.QueryInt("FatigueRecoveryCycle");
        NeiliStartAge = ConstDb.QueryInt("NeiliStartAge");

    }

    /// <summary>
    /// myLanguage is not touched by LoadConstDb and keeps Chinese_Simple unless assigned directly.
    /// </summary>
    public static LanguageType myLanguage = LanguageType.Chinese_Simple;
}
