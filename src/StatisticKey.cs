/// <summary>
/// Maps statistic names to numeric keys held as strings, so lookups match them as text, not as
/// numbers.
/// </summary>
public class StatisticKey
{
    public const string Force = "18";
    public const string GongfaPointCost = "19";
    public const string GongfaActivateTimes = "20";
    public const string NeiliTiaoxiTimes = "21";
    public const string DrugTimes = "22";
    public const string ExpectCompleteTimes = "23";
    public const string ScheduleTimes = "24";
    public const string SkillTrialTimes = "25";
    /// <summary>
    /// The _Daily keys 26 to 31 follow the same order as the totals at 20 to 25, for example
    /// DrugTimes 22 pairs with DrugTimes_Daily 28.
    /// </summary>
    public const string GongfaActivateTimes_Daily = "26";
    public const string NeiliTiaoxiTimes_Daily = "27";
    public const string DrugTimes_Daily = "28";
    public const string ExpectCompleteTimes_Daily = "29";
    public const string ScheduleTimes_Daily = "30";
    public const string SkillTrialTimes_Daily = "31";
    /// <summary>
    /// No constant here holds "32" or "40", so the numbering skips them.
    /// </summary>
    public const string MoneyShopRefreshTimes_Daily = "33";
    public const string AutoBattleTimes_Daily = "34";
    public const string EquipComCount = "35";
    public const string EquipComCount_Elite = "36";
    public const string EquipComCount_Epic = "37";
    public const string EquipComCount_Legend = "38";
    public const string EquipComCount_Myth = "39";
    public const string EquipComCount_Daily = "41";
    public const string EquipComCount_Elite_Daily = "42";
    /// <summary>
    /// EquipComCount_Rare takes 43, after the daily equip keys 41 and 42.
    /// </summary>
    public const string EquipComCount_Rare = "43";
    public const string GemShopRefreshTimes_Daily = "44";
    /// <summary>
    /// Purchase totals and the tower key use a separate range starting at 101.
    /// </summary>
    public const string TotalGemPurchase = "101";
    public const string TotalMoneyPurchase = "102";
    public const string TowerPassTime_Daily = "103";
}
