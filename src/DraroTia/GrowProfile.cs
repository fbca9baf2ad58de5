/*
 * Holds a player's growth data in the profile's keyed store, with each property reading and
 * writing one short key through Get and Set. The data covers condition flags, expectation records,
 * gongfa points and progress, answers to the opening questions, combat modifiers, skill-floor
 * states and offline counters. The grouped methods update those entries only where a key or index
 * already exists, and the Change methods add a signed difference and clamp the result at zero.
 * GetPropValue reads a numeric property by PropType for condition checks, taking most values from
 * the owning PlayerData's Profile, SkillMgr or StatisticProfile rather than from this store.
 */
using System;
using System.Collections.Generic;
using Game.Config;
using DraroTia.Business;
using Swift.Lib;
using Swift;

namespace DraroTia
{
    public class GrowProfile : IProfile
    {
        public GrowProfile(IDataDomain domain, Dbase db = null) : base(domain, db)
        {
            // PropChangeInfo is a plain field, not a Get/Set entry, so it starts as an empty Dbase
            // on every construction.
            PropChangeInfo = new Dbase();
        }

        public override string RefreshKey
        {
            // Returned by GetRefreshDb as the rKey entry that labels this profile's refresh data.
            get { return "growP"; }
        }

        #region 字段定义
        /// <summary>
        /// 当前江湖条件的完成情况
        /// </summary>
        public int[] CondList
        {
            // Indexed by condition id: CondList[cid] is that condition's state, so ids must be
            // below the array length.
            get { return Get<int[]>("cond"); }
            set { Set("cond", value); }
        }

        /// <summary>
        /// 所有江湖预期的完成情况
        /// </summary>
        public Dbase ExpectList
        {
            // Keyed by expectation id as a string; each value is a Dbase holding the state under
            // "s" and, once completed, the time under "t".
            get { return Get<Dbase>("eplist"); }
            set { Set("eplist", value); }
        }

        /// <summary>
        /// 武功点
        /// </summary>
        public int GongfaPoint
        {
            get { return Get<int>("gfp"); }
            set { Set("gfp", value); }
        }

        /// <summary>
        /// 武功流程
        /// </summary>
        public Dbase GongfaList
        {
            get { return Get<Dbase>("gf"); }
            set { Set("gf", value); }
        }

        /// <summary>
        /// 首次初始化武学问题时，玩家的选择
        /// </summary>
        public int[] InitChoice
        {
            // One entry per question; a negative value marks a question not yet answered, which
            // GetChoicePro relies on.
            get { return Get<int[]>("ic"); }
            set { Set("ic", value); }
        }

        /// <summary>
        /// 被对战时敌方内力BOSS的惩罚增加数值
        /// </summary>
        public int EnemyPunishAdd
        {
            // Read by Hero.NeiliPunishAdd_Enemy for PvP.
            get { return Get<int>("epa"); }
            set { Set("epa", value); }
        }

        /// <summary>
        /// 对战时自身内力BOSS的惩罚减少数值
        /// </summary>
        public int SelfPunishReduce
        {
            // Read by Hero.NeiliPunishReduce_Self for PvP.
            get { return Get<int>("spr"); }
            set { Set("spr", value); }
        }

        /// <summary>
        /// 对战时自身初始技能条能量段增加值
        /// </summary>
        public int InitEnergyAdd
        {
            get { return Get<int>("iea"); }
            set { Set("iea", value); }
        }

        /// <summary>
        /// 对战时自身技能条攻击增加值
        /// </summary>
        public int AttackEnergyAdd
        {
            get { return Get<int>("aea"); }
            set { Set("aea", value); }
        }

        /// <summary>
        /// 对战时自身技能条受击增加值
        /// </summary>
        public int HurtEnergyAdd
        {
            get { return Get<int>("hea"); }
            set { Set("hea", value); }
        }

        /// <summary>
        /// 对战时自身技能条施放技能增加值
        /// </summary>
        public int SkillEnergyAdd
        {
            get { return Get<int>("asea"); }
            set { Set("asea", value); }
        }

        /// <summary>
        /// 挑战状态
        /// </summary>
        public Dbase SkillFloors
        {
            get { return Get<Dbase>("skf"); }
            set { Set("skf", value); }
        }

        /// <summary>
        /// 离线挂机计数时间,1秒为单位
        /// </summary>
        public int AFK_Money
        {
            get { return Get<int>("afkm"); }
            set { Set("afkm", value); }
        }

        public int AFK_Gem
        {
            get { return Get<int>("afkg"); }
            set { Set("afkg", value); }
        }

        public int AFK_DisbandCoin
        {
            get { return Get<int>("afkd"); }
            set { Set("afkd", value); }
        }

        public int AFK_GongfaPoint
        {
            get { return Get<int>("afkgf"); }
            set { Set("afkgf", value); }
        }

        public int AFK_MaxTimeAdd
        {
            get { return Get<int>("afkadd"); }
            set { Set("afkadd", value); }
        }
        /// <summary>
        /// 最近一次使用的时间,1秒为单位，比游戏时间早
        /// </summary>
        public long LastUseTime;
        /// <summary>
        /// 数值修改者及修改内容记录
        /// </summary>
        public Dbase PropChangeInfo;
        #endregion

        #region 条件操作

        /// <summary>
        /// 更新条件状态
        /// </summary>
        public void SetCondState(List<int> cidList, int state)
        {

            if (cidList == null || cidList.Count == 0) { return; }
            int cid = 0;
            for (int i = 0; i < cidList.Count; i++)
            {
                cid = cidList[i];
                // Ids at or past the array length are skipped silently; for example, with 10
                // conditions, cid 12 is ignored while cid 3 is set.
                if (cid < CondList.Length)
                {
                    CondList.SetValue(state, cid);

                }
            }

        }
        /// <summary>
        /// 获取条件成功状态，0=未完成，1=已完成
        /// </summary>
        public int GetCondState(int cid)
        {

            // Unlike SetCondState, an out-of-range id throws, with the id appended to the
            // localized message.
            if (cid >= CondList.Length)
                throw new Exception(LanguageMgr.Instance.GetText("GROWPROFILE_80", "找不到条件id=") + cid);
            return CondList[cid];
        }



        #endregion

        #region 预期操作

        /// <summary>
        /// 设置预期为指定状态
        /// </summary>
        public void SetExpectState(int epID, int state)
        {
            // Only existing expectation entries are updated; an unknown id is ignored rather than
            // added.
            if (!ExpectList.ContainsKey(epID.ToString()))
            {
                return;
            }
            Dbase db = ExpectList.QueryDbase(epID.ToString());
            // The state is always written, but "t" is touched only when the new state is
            // Completed; other states keep any earlier time.
            db.SetInt("s", state);
            if (state == (int)GrowCheckMgr.ExpectState.Completed)
            {
                // Set is used on an existing "t" and Add on a missing one, so completing again
                // refreshes the time to now.
                if (db.ContainsKey("t"))
                {//更新
                    db.Set("t", TimeUtil.GetTime());
                }
                else
                    db.Add("t", TimeUtil.GetTime());
            }
        }
        /// <summary>
        /// 设置预期为指定状态，list批量更新，入参：江湖预期ID列表
        /// </summary>
        public void SetExpectState(List<int> epIDList, int state, bool sync = true)
        {
            // Applies the same rules as the single-id overload to each id in turn; ids with no
            // entry are skipped and the rest are still processed.
            if (epIDList == null || epIDList.Count == 0)
            {
                return;
            }
            int epID;
            Dbase db;
            for (int i = 0; i < epIDList.Count; i++)
            {
                epID = epIDList[i];
                if (!ExpectList.ContainsKey(epID.ToString()))
                {
                    continue;
                }
                db = ExpectList.QueryDbase(epID.ToString());
                db.SetInt("s", state);
                if (state == (int)GrowCheckMgr.ExpectState.Completed)
                {
                    if (db.ContainsKey("t"))
                    {//更新
                        db.Set("t", TimeUtil.GetTime());
                    }
                    else
                        db.Add("t", TimeUtil.GetTime());
                }
            }
        }
        /// <summary>
        /// 获取预期状态，参数： 江湖预先ID，0=未完成，1=已完成
        /// </summary>
        public int GetExpectState(int epID)
        {
            // Ids with no entry give 0 instead of throwing.
            if (ExpectList.ContainsKey(epID.ToString()))
            {
                Dbase db = ExpectList.QueryDbase(epID.ToString());
                return db.QueryInt("s");
            }
            return 0;
        }
        /// <summary>
        /// 获取预期达成的时间戳，单位毫秒，没有记录的返回0
        /// </summary>
        /// <param name="epID">江湖预期ID</param>
        public long GetExpectATime(int epID)
        {
            if (ExpectList.ContainsKey(epID.ToString()))
            {
                Dbase db = ExpectList.QueryDbase(epID.ToString());
                // An entry that never reached Completed has no "t", so it gives 0 just like a
                // missing entry.
                if (db.ContainsKey("t"))
                {
                    return db.QueryLong("t");
                }
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// 获取第一个未领取的预期ID，没有返回0
        /// </summary>
        public int GetFirstUnreceivedExpect()
        {
            int first = 0;
            foreach (var pair in ExpectList)
            {
                // Keys are parsed as ints, so a non-numeric key would make int.Parse throw.
                int epID = int.Parse(pair.Key);
                // Keeps the smallest id whose state is not Receive; for example, keys 5, 2 and 8
                // with 2 received give 5. The first == 0 test lets the first candidate in whatever
                // its value.
                if (GetExpectState(epID) != ExpectStateDefine.Receive && (first == 0 || epID < first))
                {
                    first = epID;
                }
            }
            return first;
        }
        #endregion

        #region 武功进度操作

        /// <summary>
        /// 更新武功进度
        /// </summary>
        public void SetGongfaProgress(int gfID, int pid, bool sync = true)
        {
            // Only gongfa ids already in the list are updated; others are ignored, so a new id
            // cannot be added through this method.
            if (GongfaList.ContainsKey(gfID.ToString()))
            {
                GongfaList.Set(gfID.ToString(), pid);
            }
        }
        /// <summary>
        /// 获取武功进度
        /// </summary>
        /// <returns>返回当前所在进度点，0默认，100结束</returns>
        public int GetGongfaProgress(int gfID)
        {
            // Untracked gongfa ids read as 0, the default point.
            if (GongfaList.ContainsKey(gfID.ToString()))
            {
                return GongfaList.QueryInt(gfID.ToString());
            }
            return 0;
        }
        /// <summary>
        /// 改变武功点差值，可正负
        /// </summary>
        public void ChangeGongfaPoint(int differ)
        {
            // Adds a signed change and clamps at zero: 5 points with differ -8 become 0, not -3.
            GongfaPoint = Math.Max(GongfaPoint + differ, 0);
        }

        #endregion

        #region 武学问题操作

        /// <summary>
        /// 设置对应回答的结果,index0-1(依次1、2题)
        /// </summary>
        public void SetChoice(int index, int val)
        {
            // Indexes at or past the length are ignored, so the index must lie in 0..Length-1 for
            // a write to happen.
            if (index < InitChoice.Length)
            {
                InitChoice[index] = val;
                // Assigns the array back through the setter, so the element change is passed to
                // Set under "ic".
                InitChoice = InitChoice;
            }
        }
        /// <summary>
        /// 武学回答阶段，返回问题下标0-4，没有未回答的返回-1
        /// </summary>
        public int GetChoicePro()
        {
            int index = -1;
            if (InitChoice != null)
            {
                // Returns the first index with a negative answer; for example, answers {0, 1, -1,
                // -1} give 2, while a fully answered or null array gives -1.
                for (int i = 0; i < InitChoice.Length; i++)
                {
                    if (InitChoice[i] < 0)
                    {
                        return i;
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// 根据问题的下标，获取玩家对应的回答，0左1右，-1代表没有该问题
        /// </summary>
        public int GetChoiceAnswer(int Qindex)
        {
            // Guards against null and both ends of the range, so any index outside the array
            // returns -1.
            if (InitChoice == null || Qindex < 0 || Qindex >= InitChoice.Length)
                return -1;
            return InitChoice[Qindex];
        }

        #endregion

        #region 内力BOSS相关操作
        /// <summary>
        /// 改变被对战时敌方内力BOSS的惩罚增加数值，可正负
        /// </summary>
        public void ChangeEnemyPunishAdd(int differ)
        {
            // Follows the same clamp-at-zero rule as ChangeGongfaPoint, as do all the combat
            // modifiers below.
            EnemyPunishAdd = Math.Max(EnemyPunishAdd + differ, 0);
        }
        /// <summary>
        /// 改变对战时自身内力BOSS的惩罚减少数值，可正负
        /// </summary>
        public void ChangeSelfPunishReduce(int differ)
        {
            SelfPunishReduce = Math.Max(SelfPunishReduce + differ, 0);
        }

        /// <summary>
        /// 改变对战时自身初始技能条能量段增加值，可正负
        /// </summary>
        public void ChangeInitEnergyAdd(int differ)
        {
            InitEnergyAdd = Math.Max(InitEnergyAdd + differ, 0);
        }
        /// <summary>
        /// 改变对战时自身技能条攻击增加值，可正负
        /// </summary>
        public void ChangeAttackEnergyAdd(int differ)
        {
            AttackEnergyAdd = Math.Max(AttackEnergyAdd + differ, 0);
        }
        /// <summary>
        /// 改变对战时自身技能条受击增加值，可正负
        /// </summary>
        public void ChangeHurtEnergyAdd(int differ)
        {
            HurtEnergyAdd = Math.Max(HurtEnergyAdd + differ, 0);
        }
        /// <summary>
        /// 改变对战时自身技能条施放技能增加值，可正负
        /// </summary>
        public void ChangeSkillEnergyAdd(int differ)
        {
            SkillEnergyAdd = Math.Max(SkillEnergyAdd + differ, 0);
        }
        #endregion
        #region 挑战相关操作

        /// <summary>
        /// 设置技能楼层的状态
        /// </summary>
        public void SetSkillFloor(int floorID, int state, bool sync = true)
        {
            // Like SetGongfaProgress, this only changes floor ids that are already present.
            if (SkillFloors.ContainsKey(floorID.ToString()))
            {
                SkillFloors.Set(floorID.ToString(), state);
            }
        }
        /// <summary>
        /// 获取技能楼层的状态 0:未完成，1:已完成
        /// </summary>
        public int GetSkillFloor(int floorID)
        {
            // Floors with no entry report 0.
            if (SkillFloors.ContainsKey(floorID.ToString()))
            {
                return SkillFloors.QueryInt(floorID.ToString());
            }
            return 0;
        }
        #endregion

        #region 挂机相关操作


        #region 离线挂机相关操作
        /// <summary>
        ///修改如意奖励最大时间
        /// </summary>
        public void ChangeAFKTimeMax(int differ)
        {
            // Same clamp-at-zero rule: a negative differ larger than the current value leaves 0.
            AFK_MaxTimeAdd = Math.Max(AFK_MaxTimeAdd + differ, 0);
        }
        /// <summary>
        /// 改变玩家的离线银两计数，可正负
        /// </summary>
        public void ChangeAFK_Money(int differ)
        {
            AFK_Money = Math.Max(AFK_Money + differ, 0);
        }
        /// <summary>
        /// 改变玩家的离线元宝计数，可正负
        /// </summary>
        public void ChangeAFK_Gem(int differ)
        {
            AFK_Gem = Math.Max(AFK_Gem + differ, 0);
        }
        /// <summary>
        /// 改变玩家的离线名帖计数，可正负
        /// </summary>
        public void ChangeAFK_DisbandCoin(int differ)
        {
            AFK_DisbandCoin = Math.Max(AFK_DisbandCoin + differ, 0);
        }
        /// <summary>
        /// 改变玩家的离线武功点计数，可正负
        /// </summary>
        public void ChangeAFK_GongfaPoint(int differ)
        {
            AFK_GongfaPoint = Math.Max(AFK_GongfaPoint + differ, 0);
        }
        #endregion
        /// <summary>
        /// 获取营地建筑等级，参数：TentCateDefine
        /// </summary>
        public int GetBuildLevel(int category)
        {
            // Each building category has its own key; categories outside the five listed give 0.
            switch (category)
            {
                case TentCateDefine.Money: return Get<int>("bmlvl");
                case TentCateDefine.Gold: return Get<int>("bglvl");
                case TentCateDefine.Disband: return Get<int>("bdlvl");
                case TentCateDefine.GfPoint: return Get<int>("bgflvl");
                case TentCateDefine.Bread: return Get<int>("brdlvl");
                default: return 0;
            }
        }

        /// <summary>
        /// 营地建筑等级上限：升级表里该类建筑的最高等级
        /// </summary>
        public int GetBuildLevelLimit(int category)
        {
            int limit = 0;
            // Scans every upgrade row and keeps the highest level for the category; for example,
            // rows at levels 1 to 10 give 10, and a category with no rows gives 0.
            foreach (TentUpgradeInfo info in ConfigMgr.Instance.GetTentUpgradeInfos().Values)
            {
                if (info.category == category && info.level > limit)
                {
                    limit = info.level;
                }
            }
            return limit;
        }
        #endregion

        #region 属性相关

        public int GetPropValue(int ptype, int condgid = 0)
        {
            // The owner supplies most values; only the condition parameters come from condgid.
            PlayerData player = GetOwner<PlayerData>();
            List<int> attr = null;
            // attr is filled only when condgid is positive. SkillRankMaxLevel reads attr[0] and
            // gongkecount reads attr[1], so those two cases need a condition whose value splits on
            // '#' into enough parts.
            if (condgid > 0)
            {
                // Only the group's first condition is used, and its condition_value is split on
                // '#' into ints.
                CondInfo info = ConfigHelper.GetFirstCondition(condgid);
                attr = ConfigHelper.SplitToIntList(info.condition_value, '#');
            }

            switch (ptype)
            {
                case (int)PropType.CurSpace:
                    // These cases read straight from the owner's Profile; the talent cases each
                    // map to a differently named Profile field, for example GenerateTalent reads
                    // QiXueZiZhi.
                    return player.Profile.MainStage;
                case (int)PropType.TotalDay:
                    return player.Profile.Age;
                // Several property types always report 0 here, so conditions on them compare
                // against 0.
                case (int)PropType.GenerateStatus:
                    return 0;
                case (int)PropType.ProfessionStatus:
                    return 0;
                case (int)PropType.MartialStatus:
                    return 0;
                case (int)PropType.RepairStatus:
                    return 0;
                case (int)PropType.GenerateTalent:
                    return player.Profile.QiXueZiZhi;
                case (int)PropType.GongfaTalent:
                    return player.Profile.GongJiZiZhi;
                case (int)PropType.JingmaiTalent:
                    return player.Profile.FangYuZiZhi;
                case (int)PropType.SkillTalent:
                    return player.Profile.BingQiZiZhi;
                case (int)PropType.TechniqueTalent:
                    return player.Profile.WaiGongZiZhi;
                case (int)PropType.MagicTalent:
                    return player.Profile.NeiGongZiZhi;
                case (int)PropType.QimenTalent:
                    return 0;
                case (int)PropType.Hp:
                    return player.Profile.QiXue;
                case (int)PropType.Attack:
                    return player.Profile.GongJi;
                case (int)PropType.Defend:
                    return player.Profile.FangYu;
                case (int)PropType.Agi:
                    return player.Profile.BingQi;
                case (int)PropType.Str:
                    return player.Profile.WaiGong;
                case (int)PropType.Mag:
                    return player.Profile.NeiGong;
                case (int)PropType.Neili:
                    return player.Profile.NeiliID;
                case (int)PropType.Spirits3:
                    return 0;
                case (int)PropType.Spirits5:
                    return 0;
                case (int)PropType.Pills:
                    // Pills is answered with the skill count from SkillMgr.
                    return player.SkillMgr.GetSkillCount();
                case (int)PropType.SkillMaxLevel:
                    int skillMaxLevel = 0;
                    // Skills with priv set are left out; the result is the highest level among the
                    // rest, or 0 if there are none.
                    foreach (Skill skill in player.SkillMgr.Values)
                    {
                        if (skill.priv) { continue; }
                        if (skillMaxLevel < skill.level)
                        {
                            skillMaxLevel = skill.level;
                        }
                    }
                    return skillMaxLevel;
                case (int)PropType.SkillRankMaxLevel:
                    int rank = attr[0];
                    int skillRankMaxLevel = 0;
                    foreach (Skill skill in player.SkillMgr.Values)
                    {
                        if (skill.priv) { continue; }
                        // Same scan as SkillMaxLevel, restricted to skills whose configured rank
                        // equals attr[0].
                        if (skill.Info.rank == rank && skillRankMaxLevel < skill.level)
                        {
                            skillRankMaxLevel = skill.level;
                        }
                    }
                    return skillRankMaxLevel;
                case (int)PropType.levelup:

                    // The upGrade statistic is multiplied by 6 and reduced by 30; for example, 10
                    // gives 30 and 5 gives 0, and values under 5 come out negative.
                    return player.StatisticProfile.GetStatisticData(((int)StatisticType.upGrade).ToString()) * 6 - 30;

                case (int)PropType.sailcount:

                    return player.StatisticProfile.GetStatisticData(((int)StatisticType.Sail).ToString());

                case (int)PropType.gongkecount:
                    // attr[1] selects the statistic: 3 reads BangPai, 5 to 11 in steps of two read
                    // Gongke0 to Gongke3, and any other value gives 0.
                    switch (attr[1])
                    {
                        case 3:
                            return player.StatisticProfile.GetStatisticData(((int)StatisticType.BangPai).ToString());
                        case 5:
                            return player.StatisticProfile.GetStatisticData(((int)StatisticType.Gongke0).ToString());
                        case 7:
                            return player.StatisticProfile.GetStatisticData(((int)StatisticType.Gongke1).ToString());
                        case 9:
                            return player.StatisticProfile.GetStatisticData(((int)StatisticType.Gongke2).ToString());
                        case 11:
                            return player.StatisticProfile.GetStatisticData(((int)StatisticType.Gongke3).ToString());
                        default:
                            return 0;
                    }

                // Unlisted property types give 0.
                default:
                    return 0;
            }
        }
        #endregion
    }
}
