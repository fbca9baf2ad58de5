/*
 * Keeps per-player statistic counters as integers under fixed string keys in the profile's store,
 * one property per key. Totals and their _Daily counterparts sit under separate keys. The four
 * activity properties have no setter. The key strings are the contract with the payload that
 * PlayerData routes here under staticP, so a key changed on one side must change on the other.
 */
using Swift;
using Swift.Lib;

namespace DraroTia
{
    public class StatisticProfile : IProfile
    {
        public StatisticProfile(IDataDomain domain, Dbase db = null): base(domain, db)
        {
        }

        /// <summary>
        /// Must stay equal to the staticP case in PlayerData.Refresh, or updates for this profile
        /// are dropped.
        /// </summary>
        public override string RefreshKey => "staticP";

        /// <summary>
        /// Keys run upward from 18. A new counter needs a key no other property here uses, since
        /// two properties on one key would overwrite each other.
        /// </summary>
        public int Force 
        { 
            get { return Get<int>("18"); }
            set { Set<int>("18", value); }
        }

        /// <summary>
        /// 历史人物功参消耗
        /// </summary>
        public int GongfaPointCost
        {
            get { return Get<int>("19"); }
            set { Set<int>("19", value); }
        }

        /// <summary>
        /// 历史上功法激活的总次数
        /// </summary>
        public int GongfaActivateTimes
        {
            get { return Get<int>("20"); }
            set { Set<int>("20", value); }
        }

        /// <summary>
        /// 内劲调息
        /// </summary>
        public int NeiliTiaoxiTimes
        {
            get { return Get<int>("21"); }
            set { Set<int>("21", value); }
        }

        /// <summary>
        /// 用药的总次数
        /// </summary>
        public int DrugTimes
        {
            get { return Get<int>("22"); }
            set { Set<int>("22", value); }
        }

        /// <summary>
        ///一键完成的总次数
        /// </summary>
        public int ExpectCompleteTimes
        {
            get { return Get<int>("23"); }
            set { Set<int>("23", value); }
        }

        /// <summary>
        /// 历史上行程消极的总次数
        /// </summary>
        public int ScheduleTimes
        {
            get { return Get<int>("24"); }
            set { Set<int>("24", value); }
        }

        public int SkillTrialTimes
        {
            get { return Get<int>("25"); }
            set { Set<int>("25", value); }
        }

        /// <summary>
        /// 今天武功激活的次数
        /// </summary>
        public int GongfaActivateTimes_Daily
        {
            get { return Get<int>("26"); }
            set { Set<int>("26", value); }
        }

        /// <summary>
        /// 今天内劲调息
        /// </summary>
        public int NeiliTiaoxiTimes_Daily
        {
            get { return Get<int>("27"); }
            set { Set<int>("27", value); }
        }

        /// <summary>
        /// 今天用药
        /// </summary>
        public int DrugTimes_Daily
        {
            get { return Get<int>("28"); }
            set { Set<int>("28", value); }
        }

        /// <summary>
        ///一键完成
        /// </summary>
        public int ExpectCompleteTimes_Daily
        {
            get { return Get<int>("29"); }
            set { Set<int>("29", value); }
        }

        /// <summary>
        /// 今天的行程消极
        /// </summary>
        public int ScheduleTimes_Daily
        {
            get { return Get<int>("30"); }
            set { Set<int>("30", value); }
        }

        public int SkillTrialTimes_Daily
        {
            get { return Get<int>("31"); }
            set { Set<int>("31", value); }
        }

        /// <summary>
        /// Key 32 is skipped in this run because Activity_Daily reads it.
        /// </summary>
        public int MoneyShopRefreshTimes_Daily
        {
            get { return Get<int>("33"); }
            set { Set<int>("33", value); }
        }

        public int AutoBattleTimes_Daily
        {
            get { return Get<int>("34"); }
            set { Set<int>("34", value); }
        }

        public int EquipComCount
        {
            get { return Get<int>("35"); }
            set { Set<int>("35", value); }
        }

        public int EquipComCount_Elite
        {
            get { return Get<int>("36"); }
            set { Set<int>("36", value); }
        }

        public int EquipComCount_Epic
        {
            get { return Get<int>("37"); }
            set { Set<int>("37", value); }
        }

        public int EquipComCount_Legend
        {
            get { return Get<int>("38"); }
            set { Set<int>("38", value); }
        }

        public int EquipComCount_Myth
        {
            get { return Get<int>("39"); }
            set { Set<int>("39", value); }
        }

        /// <summary>
        /// 兵器
        /// </summary>
        public int EquipComCount_Daily
        {
            // Key 40 is skipped before this one because Activity_Receive_Daily reads it.
            get { return Get<int>("41"); }
            set { Set<int>("41", value); }
        }

        public int EquipComCount_Elite_Daily
        {
            get { return Get<int>("42"); }
            set { Set<int>("42", value); }
        }
        public int EquipComCount_Rare
        {
            get { return Get<int>("43"); }
            set { Set<int>("43", value); }
        }

        public int GemShopRefreshTimes_Daily
        {
            get { return Get<int>("44"); }
            set { Set<int>("44", value); }
        }

        /// <summary>
        /// The purchase totals and the daily tower time use keys in the 100s, and the weekly
        /// activity values use keys in the 200s.
        /// </summary>
        public int TotalGemPurchase
        {
            get { return Get<int>("101"); }
            set { Set<int>("101", value); }
        }

        public int TotalMoneyPurchase
        {
            get { return Get<int>("102"); }
            set { Set<int>("102", value); }
        }

        /// <summary>
        /// 每日通关的时间
        /// </summary>
        public int TowerPassTime_Daily
        {
            get { return Get<int>("103"); }
            set { Set<int>("103", value); }
        }

        /// <summary>
        /// 今日活跃度
        /// </summary>
        public int Activity_Daily
        {
            // This is read-only, with no setter here, so the value comes only from the stored
            // data.
            get { return Get<int>("32"); }
        }

        /// <summary>
        /// 本周活跃度
        /// </summary>
        public int Activity_Weekly
        {
            get { return Get<int>("201"); }
        }

        /// <summary>
        /// 今日已领的活跃奖励，按位记录
        /// </summary>
        public int Activity_Receive_Daily
        {
            // Each claimed reward is one bit. For example, a value of 5 has bits 0 and 2 set.
            get { return Get<int>("40"); }
        }

        /// <summary>
        /// 本周已领的活跃奖励，按位记录
        /// </summary>
        public int Activity_Receive_Weekly
        {
            get { return Get<int>("202"); }
        }

        public int GetPropValue(int ptype, int condgid = 0)
        {
            // Delegates to the owning PlayerData's GrowProfile, so it only works while this
            // profile belongs to a PlayerData whose GrowProfile is set.
            return GetOwner<PlayerData>().GrowProfile.GetPropValue(ptype, condgid);
        }

        public int GetStatisticData(string key)
        {
            // Reads any key as an int, including keys that have no property here.
            return Get<int>(key);
        }
    }
}
