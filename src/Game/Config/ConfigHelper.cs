/*
 * Answers lookup questions over the game's configuration tables held by the ConfigMgr singleton:
 * it parses delimited number strings from table cells, finds rows by field values, and sums
 * per-level costs, experience or scores. Nearly every method fetches a whole table dictionary from
 * ConfigMgr.Instance and scans its values in a straight line, returning the first match, a running
 * total or a filtered list. Any result that depends on "first" therefore follows the dictionary's
 * enumeration order. The only state is a stage-count-per-chapter cache that the chapter methods
 * build on first use. Many helpers build on each other; the map-cell helpers, for example, parse a
 * cell's stage list and then total NPC values per stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraroTia;
using UnityEngine;

namespace Game.Config {
    /// <summary>
    /// Every member is static and reads ConfigMgr.Instance on each call, so answers track the
    /// manager's current tables; the exception is the chapter cache further down.
    /// </summary>
    public static class ConfigHelper {
        #region 通用，字符串识别
        /// <summary>
        /// 解析先出来，可根据分隔符分割出来的int字符串
        /// </summary>
        /// <returns>The to int list.</returns>
        /// <param name="str">String.</param>
        /// <param name="spliter">Spliter.</param>
        public static List<int> SplitToIntList(string str, char spliter='&') {
            List<int> ret = new List<int>();
            // Null or empty input returns an empty list rather than throwing, so callers can pass
            // raw table cells directly.
            if (!string.IsNullOrEmpty(str)) {
                int state = 0;
                string[] array = str.Split(spliter);
                for (int i = 0; i < array.Length; i++) {
                    // Pieces that fail int.TryParse are dropped without notice: "1&x&3" gives [1,
                    // 3], and "1&&3" also gives [1, 3]. The result can therefore be shorter than
                    // the separator count suggests.
                    if (int.TryParse(array[i], out state)) {
                        ret.Add(state);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 每一个待分割字符串包含多个item
        /// </summary>
        /// <returns>The to int list.</returns>
        /// <param name="strList">String list.</param>
        public static List<int> SplitToIntList(string[] strList) {
            List<int> ret = new List<int>();
            for (int i = 0; i < strList.Length; i++) {
                List<int> subList = ConfigHelper.SplitToIntList(strList[i]);
                ret.AddRange(subList.ToArray());
            }
            return ret;
        }

        /// <summary>
        /// Float counterpart of SplitToIntList with the same rules: empty input gives an empty list
        /// and unparseable pieces are skipped.
        /// </summary>
        public static List<float> SplitToFloatList(string str, char spliter='&') {
            List<float> ret = new List<float>();
            if (!string.IsNullOrEmpty(str)) {
                float state = 0;
                string[] array = str.Split(spliter);
                for (int i = 0; i < array.Length; i++) {
                    if (float.TryParse(array[i], out state)) {
                        ret.Add(state);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 是否在一个1&2&3里面
        /// </summary>
        /// <returns><c>true</c>, if in list was ised, <c>false</c> otherwise.</returns>
        /// <param name="strsingle">Strsingle.</param>
        /// <param name="strall">Strall.</param>
        public static bool IsInList(string strsingle, string strall) {
            // Matching is by whole token after splitting on '&', so "1" is found in "1&12" but "2"
            // is not found in "12". strall must be non-null because Split is called on it
            // directly.
            string[] o = strall.Split('&');
            return o.Contains(strsingle);
        }
        #endregion
        #region 神功相关
        public static int GetSkillProb(int preCost, int nextCost) {
            // Both costs are cut by integer division by 100 before matching, so any cost from 300
            // to 399 matches a used or now value of 3. The first combo row with used equal to the
            // reduced preCost and now equal to the reduced nextCost supplies the probability; 0
            // means no row matched.
            preCost = preCost / 100;
            nextCost = nextCost / 100;
            Dictionary<int, SkillComboInfo> dic = ConfigMgr.Instance.GetSkillComboInfos();
            foreach(SkillComboInfo info in dic.Values) {
                if (info.used == preCost && info.now == nextCost) {
                    return info.probability;
                }
            }
            return 0;
        }
        #endregion
        #region 英雄相关
        public static bool IsHeroMaxRank(Hero hero) {
            // The hero's Quality is treated as its current rank, and it counts as max rank when
            // its group has no hero row at Quality + 1.
            return GetNextHeroRank(hero.hInfo.group, hero.Quality) == 0;
        }

        public static int GetheroMaxRank(int gid) {
            // Keeps the largest rank among rows of group gid, so a group with no rows, or with
            // only non-positive ranks, yields 0.
            int maxrank = 0;
            Dictionary<int, HeroInfo> dic = ConfigMgr.Instance.GetHeroInfos();
            foreach(KeyValuePair<int, HeroInfo> pair in dic) {
                if (gid == pair.Value.group && maxrank < pair.Value.rank) {
                    maxrank = pair.Value.rank;
                }
            }
            return maxrank;
        }

        public static bool IsRealPurpleHero(Hero hero) {
            int gid = hero.hInfo.group;
            int curRank = hero.Quality;

            // Climbs one rank at a time from Quality while the group has a row at the next rank,
            // and returns true as soon as rank 11 is reached. With Quality 9 and rows at 10 and
            // 11, it passes 10 and then returns true at 11; if the chain stops at 10 the loop ends
            // and returns false. Starting at 11 or above never lands on 11 after incrementing, so
            // that case returns false.
            while (ConfigHelper.GetNextHeroRank(gid, curRank) != 0) {
                curRank++;
                if (curRank == 11) {
                    return true;
                }
            }
            return false;
        }

        public static int GetNextHeroRank(int group, int rank) {
            // Looks one rank up and turns a missing row into the 0 sentinel that IsHeroMaxRank and
            // IsRealPurpleHero test for; otherwise it returns that row's id.
            HeroInfo info = GetHeroInfo(group, rank+1);
            return info == null ? 0 : info.id;
        }
        public static HeroInfo GetHeroInfo(int group, int rank) {
            // Straight scan for the first row matching both group and rank; null when there is
            // none.
            Dictionary<int, HeroInfo> dic = ConfigMgr.Instance.GetHeroInfos();
            foreach(KeyValuePair<int, HeroInfo> pair in dic) {
                if (group == pair.Value.group && rank == pair.Value.rank) {
                    return pair.Value;
                }
            }
            return null;
        }

        public static void GetHeroUpgradeMatLimit(int heroid, out int needtype, out int needrank, out int needcount) {
            // All three outputs start at 0, so a missing rank row, an empty requirement or a "0"
            // requirement leaves them at 0, meaning no material limit.
            needtype = 0;
            needrank = 0;
            needcount = 0;
            // heroid must resolve to a hero row, because baseinfo is used without a check.
            HeroInfo baseinfo = ConfigMgr.Instance.GetHeroInfo(heroid);
            RankInfo info = ConfigMgr.Instance.GetRankInfo(baseinfo.rank);
            if (info != null) {
                string product = string.Empty;
                // Camps 5 and 6 read special_required; every other camp reads ordinary_required.
                if (baseinfo.camp == 5 || baseinfo.camp == 6) {
                    product = info.special_required;
                } else {
                    product = info.ordinary_required;
                }
                if (!string.IsNullOrEmpty(product) && product != "0") {
                    // The requirement is a '#'-separated triple, read by position; "2#5#3" yields
                    // needtype 2, needrank 5 and needcount 3, and numbers after the third are
                    // ignored.
                    List<int> retlist = SplitToIntList(product, '#');
                    if (retlist.Count != 3) {
                        new Exception(LanguageMgr.Instance.GetText("CONFIGHELPER_153", "英雄品阶参数配置错误"));
                    }
                    needtype = retlist[0];
                    needrank = retlist[1];
                    needcount = retlist[2];
                }
            }
        }

        public static int GetHeroMaxLevel(int rank) {
            // Level cap for heroes of the given rank, taken from the rank table, or 0 when the
            // rank has no row.
            RankInfo info = ConfigMgr.Instance.GetRankInfo(rank);
            return info == null ? 0 : info.grade_limit;
        }

        public static int GetHeroTotalMaxLevel(int gid) {
            // Combines GetheroMaxRank with the rank table: the cap at the group's highest
            // configured rank is the hero's overall level ceiling.
            int maxrank = GetheroMaxRank(gid);
            RankInfo info = ConfigMgr.Instance.GetRankInfo(maxrank);
            return info.grade_limit;
        }
        #endregion
        #region 技能相关
        public static int GetSkillID(int gid, int grade) {
            // Returns the id of the first skill row with this group and grade, or 0.
            // GetHighestLvlInSkillGroup passes grade 1 to find a group's base skill.
            Dictionary<int, SkillInfo> dic = ConfigMgr.Instance.GetSkillInfos();
            foreach(SkillInfo info in dic.Values) {
                if (info.group == gid && info.grade == grade) {
                    return info.id;
                }
            }
            return 0;
        }
        public static SkillInfo GetSkillGroupInfo(int gid) {
            // Returns the group's grade-1 row itself rather than its id, or null when the group
            // has no grade-1 skill.
            Dictionary<int, SkillInfo> dic = ConfigMgr.Instance.GetSkillInfos();
            foreach (SkillInfo info in dic.Values) {
                if (info.group == gid && info.grade == 1) {
                    return info;
                }
            }
            return null;
        }

        public static int GetHighestLvlInSkillGroup(int gid) {
            // Finds the group's grade-1 skill, then maps that skill's rank to the rank table's
            // skill_level_limit through GetSkillLimit. A group with no grade-1 row gives 0.
            int skillid = GetSkillID(gid, 1);
            if (skillid > 0) {
                SkillInfo info = ConfigMgr.Instance.GetSkillInfo(skillid);
                return GetSkillLimit(info.rank);
            }
            return 0;
        }

        /// <summary>
        /// 获得某功法的天花板等级
        /// </summary>
        /// <returns>The skill max level.</returns>
        /// <param name="skillid">Skillid.</param>
        public static int GetSkillMaxLevel(int skillid) {
            // Ids of 0 or below return 0 without a lookup; otherwise the skill's rank decides the
            // ceiling through GetSkillLimit.
            if (skillid > 0) {
                SkillInfo info = ConfigMgr.Instance.GetSkillInfo(skillid);
                return GetSkillLimit(info.rank);
            }
            return 0;
        }
        #endregion

        #region 装备相关
        public static int GetEquipEnhanceLimit(int rank, int level_id) {
            // Grade is not part of the match, so the limit comes from whichever grade row of this
            // (rank, level_id) pair is enumerated first.
            Dictionary<int, EquipEnhanceInfo> dic = ConfigMgr.Instance.GetEquipEnhanceInfos();
            foreach(EquipEnhanceInfo info in dic.Values) {
                if (info.rank == rank && info.level_id == level_id) {
                    return info.enhance_limit;
                }
            }
            return 0;
        }

        public static int GetEquipEnhanceExp(int rank, int level_id, int grade) {
            // Experience needed for one specific grade; 0 when the (rank, level_id, grade) triple
            // has no row.
            Dictionary<int, EquipEnhanceInfo> dic = ConfigMgr.Instance.GetEquipEnhanceInfos();
            foreach(EquipEnhanceInfo info in dic.Values) {
                if (info.rank == rank && info.level_id == level_id && info.grade == grade) {
                    return info.required;
                }
            }
            return 0;
        }
        /// <summary>
        /// 装备所有的总升级经验（1-level的总和）
        /// </summary>
        /// <returns>The equip enhance exp total.</returns>
        /// <param name="rank">Rank.</param>
        /// <param name="level_id">Level identifier.</param>
        /// <param name="grade">Grade.</param>
        public static int GetEquipEnhanceExp_Total(int rank, int level_id, int grade) {
            int total = 0;
            // Sums the per-grade requirements for grades 1 through grade inclusive, each found by
            // its own full table scan. Grade 0 or below gives 0, and missing grades add 0. With
            // requirements 10, 20 and 30 for grades 1 to 3, grade 3 gives 60.
            for (int i = 1; i <= grade; i++) {
                total += GetEquipEnhanceExp(rank, level_id, i);
            }
            return total;
        }

        public static int GetEnhanceValue(int rank, int level_id) {
            // Uses the same first-match rule as GetEquipEnhanceLimit but returns enhance_value
            // instead.
            Dictionary<int, EquipEnhanceInfo> dic = ConfigMgr.Instance.GetEquipEnhanceInfos();
            foreach(EquipEnhanceInfo info in dic.Values) {
                if (info.rank == rank && info.level_id == level_id) {
                    return info.enhance_value;
                }
            }
            return 0;
        }

        /// <summary>
        /// 装备位（装备子类型）的强化上限
        /// </summary>
        public static int GetMaxSlotEnhanceLevel(int type) {
            int max = 0;
            // Highest grade among slot rows of this type. The result is 0 when the type has none,
            // since max starts at 0.
            foreach(EquipSlotEnhanceInfo info in ConfigMgr.Instance.GetEquipSlotEnhanceInfos().Values) {
                if (info.type == type && info.grade > max) {
                    max = info.grade;
                }
            }
            return max;
        }

        public static EquipSlotEnhanceInfo GetSlotEnhanceInfo(int type, int grade) {
            // Exact (type, grade) row or null; GetSlotEnhanceRequire relies on the null to return
            // empty costs.
            foreach(EquipSlotEnhanceInfo info in ConfigMgr.Instance.GetEquipSlotEnhanceInfos().Values) {
                if (info.type == type && info.grade == grade) {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 装备位强化到grade级的消耗：mats 货币类型->数量，equips 装备id->数量
        /// </summary>
        public static void GetSlotEnhanceRequire(int type, int grade, out Dictionary<int, int> mats, out Dictionary<int, int> equips) {
            // Both dictionaries are created before the lookup, so callers always get non-null
            // maps, left empty when no row exists.
            mats = new Dictionary<int, int>();
            equips = new Dictionary<int, int>();
            EquipSlotEnhanceInfo info = GetSlotEnhanceInfo(type, grade);
            if (info == null) {
                return;
            }
            List<int> types = SplitToIntList(info.required_enhance_type);
            List<int> values = SplitToIntList(info.required_enhance_value);
            // Types and values are paired by position and cut to the shorter list: types "1&2&3"
            // with values "100&50" give {1:100, 2:50}. A repeated type keeps its last value
            // because the indexer overwrites.
            for (int i = 0; i < types.Count && i < values.Count; i++) {
                mats[types[i]] = values[i];
            }
            List<int> items = SplitToIntList(info.required_item);
            List<int> nums = SplitToIntList(info.required_item_num);
            // Item ids and counts are paired the same way, by position and up to the shorter list.
            for (int i = 0; i < items.Count && i < nums.Count; i++) {
                equips[items[i]] = nums[i];
            }
        }

        /// <summary>
        /// 装备位从fromGrade级强化到toGrade级所加的属性（有加成的项，键同装备属性：hp、attack…）
        /// </summary>
        public static Dictionary<string, int> GetSlotUpgradePropVal(int type, int toGrade, int fromGrade) {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            foreach(EquipSlotEnhanceInfo info in ConfigMgr.Instance.GetEquipSlotEnhanceInfos().Values) {
                // Keeps rows of the slot type whose grade lies in (fromGrade, toGrade], so
                // fromGrade's own bonus is left out and toGrade's is included. fromGrade 2 with
                // toGrade 4 sums rows 3 and 4; a fromGrade at or above toGrade gives an empty map.
                if (info.type != type || info.grade <= fromGrade || info.grade > toGrade) {
                    continue;
                }
                AddSlotProp(dic, "hp", info.add_hp);
                AddSlotProp(dic, "attack", info.add_attack);
                // The "defence" key is filled from the add_defend column.
                AddSlotProp(dic, "defence", info.add_defend);
                AddSlotProp(dic, "agi", info.add_agi);
                AddSlotProp(dic, "str", info.add_str);
                AddSlotProp(dic, "mag", info.add_mag);
            }
            return dic;
        }

        static void AddSlotProp(Dictionary<string, int> dic, string key, int val) {
            // Zero bonuses are skipped, so keys appear only for properties that actually change.
            if (val == 0) {
                return;
            }
            int old;
            // TryGetValue leaves old at 0 for a new key, so the first add for a key acts as an
            // insert.
            dic.TryGetValue(key, out old);
            dic[key] = old + val;
        }
        #endregion

        #region 门派相关
        public static int GetSectExp(int grade) {
            // Sect experience cost of a grade, or 0 when the grade has no row.
            SectGradeInfo info = ConfigMgr.Instance.GetSectGradeInfo(grade);
            return info == null ? 0 : info.cost_sect_exp;
        }
        #endregion

        #region 英雄升级消耗相关
        /// <summary>
        /// 计算升级所有消耗
        /// </summary>
        /// <param name="grade">Grade.</param>
        /// <param name="money">Money.</param>
        /// <param name="heroexp">Heroexp.</param>
        /// <param name="soul">Soul.</param>
        public static void UplevelCostCalc(int grade, out int money, out int heroexp, out int soul) {
            // Outputs are reset first, so a table with no matching row returns zeros.
            money = 0;
            heroexp = 0;
            soul = 0;
            Dictionary<int, HeroGradeInfo> dic = ConfigMgr.Instance.GetHeroGradeInfos();
            foreach(HeroGradeInfo info in dic.Values) {
                // Costs are cumulative over every grade row at or below the target, not just the
                // last step. Grade 3 adds the rows for 1, 2 and 3, plus any rows at 0 or below.
                // soul totals the cost_dust column.
                if (info.grade <= grade) {
                    money += info.cost_money;
                    heroexp += info.cost_hero_exp;
                    soul += info.cost_dust;
                }
            }
        }
        #endregion

        #region 加成与奖励相关
        public static List<RewardInfo> GetRewardList(int rid) {
            List<RewardInfo> list = new List<RewardInfo>();
            Dictionary<int, RewardInfo> dic = ConfigMgr.Instance.GetRewardInfos();
            // Collects every row sharing reward_id rid, in enumeration order; the list is empty
            // when none match.
            foreach (RewardInfo info in dic.Values) {
                if (info.reward_id == rid) {
                    list.Add(info);
                }
            }
            return list;
        }
        #endregion
        #region 成就系统
        public static List<TaskInfo> GetSortedTaskList() {
            List<TaskInfo> list = new List<TaskInfo>();
            Dictionary<int, TaskInfo> dic = ConfigMgr.Instance.GetTaskInfos();
            foreach (TaskInfo info in dic.Values) {
                list.Add(info);
            }
            // Sorts by sort ascending and breaks ties by id, so the order is fully fixed even
            // though List.Sort is not stable.
            list.Sort(delegate(TaskInfo a, TaskInfo b) {
                int ret = a.sort.CompareTo(b.sort);
                if (ret == 0) {
                    ret = a.id.CompareTo(b.id);
                }
                return ret;
            });
            return list;
        }
        #endregion
        #region 通用文本处理
        /// <summary>
        /// 获得战报文本
        /// </summary>
        /// <returns>The report mod template.</returns>
        /// <param name="efftype">Efftype.</param>
        /// <param name="target">Target.</param>
        public static string GetReportModTemplate(int efftype, int target = 0) {
            Dictionary<int, ReportInfo> dic = ConfigMgr.Instance.GetReportInfos();
            foreach(ReportInfo report in dic.Values) {
                if (report.type == efftype) {
                    // A row matches when its type equals efftype and either target is 0 or the two
                    // targets are equal, so 0 acts as a wildcard both in the argument and in the
                    // table. The first such row in enumeration order wins; with none, the result
                    // is an empty string.
                    if (target == 0 || report.target == 0 || report.target == target) {
                        return report.desc;
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取带品阶色彩的技能名字
        /// </summary>
        /// <returns>The colorful skill name.</returns>
        /// <param name="skillid">Skillid.</param>
        public static string GetColorfulSkillName(int skillid) {
            SkillInfo sinfo = ConfigMgr.Instance.GetSkillInfo(skillid);
            RankInfo rinfo = ConfigMgr.Instance.GetRankInfo(sinfo.rank);
            // Wraps the name in a Unity rich-text color tag from the rank row, so color C and name
            // N give <color=#C>N</color>. Both the skill and its rank row must exist, since
            // neither is checked.
            return string.Format("<color=#{0}>{1}</color>", rinfo.color, sinfo.name);
        }

        /// <summary>
        /// 获取带品阶色彩的名字
        /// </summary>
        /// <returns>The colorful hero name.</returns>
        /// <param name="Heroid">Heroid.</param>
        public static string GetColorfulHeroName(int Heroid) {
            HeroInfo sinfo = ConfigMgr.Instance.GetHeroInfo(Heroid);
            RankInfo rinfo = ConfigMgr.Instance.GetRankInfo(sinfo.rank);
            // Same formatting as GetColorfulSkillName, using the hero row's rank and name.
            return string.Format("<color=#{0}>{1}</color>", rinfo.color, sinfo.name);
        }

        /// <summary>
        /// 获取带品阶色彩的道具名字
        /// </summary>
        /// <returns>The colorful item name.</returns>
        /// <param name="ItemID">Item ID.</param>
        public static string GetColorfulItemName(int ItemID)
        {
            ItemInfo info = ConfigMgr.Instance.GetItemInfo(ItemID);
            RankInfo rinfo = ConfigMgr.Instance.GetRankInfo(info.rank);
            // Same formatting again, using the item row's rank and name.
            return string.Format("<color=#{0}>{1}</color>", rinfo.color, info.name);
        }

        /// <summary>
        /// 获取关卡名称
        /// </summary>
        /// <returns>The level name.</returns>
        /// <param name="id">Identifier.</param>
        public static string GetLevelName(int id) {
            StageInfo info = ConfigMgr.Instance.GetStageInfo(id);
            // Uses the stage's process_desc text as its display name, or an empty string when the
            // id has no row.
            return info == null ? string.Empty : info.process_desc;
        }
        #endregion

        #region 内力相关
        /// <summary>
        /// 获取内力等级的经验上限
        /// </summary>
        /// <param name="neiliID">Neili I.</param>
        public static int GetTotalExpInNeili(int neiliID) {
            NeiliInfo neili = ConfigMgr.Instance.GetNeiliInfo(neiliID);
            // Sums exp over all neili rows sharing the level_id of neiliID's row, giving the
            // experience span of that whole level. neiliID must name an existing row.
            Dictionary<int, NeiliInfo> dic = ConfigMgr.Instance.GetNeiliInfos();
            int total = 0;
            foreach (NeiliInfo info in dic.Values) {
                if (info.level_id == neili.level_id) {
                    total += info.exp;
                }
            }
            return total;
        }

        /// <summary>
        /// 获取内力当前经验（应该是小等级中的经验）
        /// </summary>
        /// <returns>The neili exp progress.</returns>
        /// <param name="neiliID">Neili I.</param>
        /// <param name="curexp">Curexp.</param>
        public static float GetNeiliExpProgress(int neiliID, int curexp) {
            NeiliInfo neili = ConfigMgr.Instance.GetNeiliInfo(neiliID);
            Dictionary<int, NeiliInfo> dic = ConfigMgr.Instance.GetNeiliInfos();
            int total = 0;
            int valcurr = 0;
            // Works out progress through the whole level. Rows in the same level with a smaller id
            // add their full exp, the row for neiliID adds curexp, and rows with a larger id add
            // nothing. Sub-rows of 100, 100 and 200, with neiliID the second and curexp 50, give
            // (100 + 50) / 400 = 0.375.
            foreach (NeiliInfo info in dic.Values) {
                if (info.level_id == neili.level_id) {
                    total += info.exp;
                    if (info.id > neili.id) {
                        valcurr+=0;
                    } else if(info.id == neili.id) {
                        valcurr += curexp;
                    } else {
                        valcurr += info.exp;
                    }
                }
            }
            // Multiplying by 1f forces float division; integer division would truncate any partial
            // progress to 0.
            return valcurr * 1f / total;
        }

        public static string GetHighestProgressName(int neiliID) {
            NeiliInfo neili = ConfigMgr.Instance.GetNeiliInfo(neiliID);
            Dictionary<int, NeiliInfo> dic = ConfigMgr.Instance.GetNeiliInfos();
            string ret = string.Empty;
            int curid = 0;
            // Takes the progress name of the highest-id row in the same level. curid starts at 0,
            // so the fallback to neili's own name applies only when no row in the level has a
            // positive id.
            foreach (NeiliInfo info in dic.Values) {
                if (info.level_id == neili.level_id && info.id > curid) {
                    curid = info.id;
                    ret = info.sub_level_progress_name;
                }
            }
            if (curid > 0) {
                return ret;
            } else {
                return neili.sub_level_progress_name;
            }
        }
        /// <summary>
        /// 获得下一个内力信息
        /// </summary>
        /// <returns>The next neili.</returns>
        /// <param name="neiliID">Neili I.</param>
        public static NeiliInfo GetNextNeili(int neiliID) {
            // Treats the next neili row as id + 1 and passes on whatever GetNeiliInfo returns for
            // that id.
            int key = neiliID + 1;
            return ConfigMgr.Instance.GetNeiliInfo(key);
        }

        /// <summary>
        /// 所有阶段的内力值
        /// </summary>
        /// <returns>The total neili exp.</returns>
        /// <param name="id">Lvl id</param>
        public static int GetTotalNeiliExp(int id) {
            Dictionary<int, NeiliInfo> dic = ConfigMgr.Instance.GetNeiliInfos();
            int total = 0;
            // Sums exp of every row whose id is strictly below id. Unlike GetTotalExpInNeili, this
            // ignores level_id and spans all levels.
            foreach(NeiliInfo info in dic.Values) {
                if (info.id < id) {
                    total += info.exp;
                }
            }
            return total;
        }

        public static NeiliInfo GetNeiliInfo(int neilival) {
            int total = 0;
            Dictionary<int, NeiliInfo> dic = ConfigMgr.Instance.GetNeiliInfos();
            // Adds each row's exp in enumeration order and returns the first row whose running
            // total exceeds neilival. With exps 100 and 200 the totals are 100 then 300, so a
            // value of 100 lands in the second row. A value at or past the sum of all rows gives
            // null.
            foreach (NeiliInfo info in dic.Values) {
                total += info.exp;
                if (total > neilival) {
                    return info;
                }
            }
            return null;
        }

        public static NeiliInfo GetNextNeiliInfo(int id) {
            // Same id + 1 lookup as GetNextNeili.
            return ConfigMgr.Instance.GetNeiliInfo(id + 1);
        }
        #endregion
        #region 人物与时间年龄相关
        /// <summary>
        /// 通过年龄获得时辰
        /// </summary>
        /// <returns>The phase by age.</returns>
        /// <param name="age">Age.</param>
        public static int GetPhaseByAge(int age) {
            Dictionary<int, PhaseInfo> dic = ConfigMgr.Instance.GetPhaseInfos();
            int ret = 0;
            // Depends on phases being enumerated by ascending start_age. It keeps the id of the
            // last phase whose start_age is at or below age and stops at the first one above it.
            // With start ages 0, 12 and 30, age 20 gives the id of the 12 phase. An age below the
            // first start_age returns 0.
            foreach(KeyValuePair<int, PhaseInfo> pair in dic) {
                if (age >= pair.Value.start_age) {
                    ret = pair.Value.id;
                }else {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 通过年龄获得称谓
        /// </summary>
        /// <returns>The title of age.</returns>
        /// <param name="age">Age.</param>
        public static string GetTitleOfAge(int age) {
            AgeTitleInfo info = GetAgeInfo(age);
            // Returns an empty string when no age-title band contains age.
            if (info != null) {
                return info.title;
            }
            return string.Empty;
        }
        public static AgeTitleInfo GetAgeInfo(int age) {
            Dictionary<int, AgeTitleInfo> dic = ConfigMgr.Instance.GetAgeTitleInfos();
            foreach(AgeTitleInfo info in dic.Values) {
                // Bands include both ends; where bands overlap, the first one enumerated wins.
                if (age >= info.min_age && age <= info.max_age) {
                    return info;
                }
            }
            return null;
        }
        #endregion

        #region 条件表相关
        public static List<CondInfo> GetConditionsInGp(int gpid) {
            List<CondInfo> list = new List<CondInfo>();
            Dictionary<int, CondInfo> dic = ConfigMgr.Instance.GetCondInfos();
            // All condition rows in group gpid, in enumeration order.
            foreach(KeyValuePair<int, CondInfo> pair in dic) {
                if (pair.Value.group == gpid) {
                    list.Add(pair.Value);
                }
            }
            return list;
        }
        public static int GetConditionType(int gpid) {
            List<CondInfo> list = GetConditionsInGp(gpid);
            // The group's type is read from its first row only, so rows in one group are treated
            // as sharing a type; an empty group gives 0.
            if (list.Count > 0) {
                return list[0].condition_type;
            }
            return 0;
        }
        public static CondInfo GetFirstCondition(int gpid) {
            List<CondInfo> list = GetConditionsInGp(gpid);
            if (list.Count > 0) {
                return list[0];
            }
            return null;
        }
        #endregion
        #region npc相关名称
        public static string GetHeroName(int id, bool isNpc) {
            // Looks the id up in the NPC table when isNpc is true and in the hero table otherwise.
            // A missing row gives an empty string.
            if (isNpc) {
                NpcInfo npc = ConfigMgr.Instance.GetNpcInfo(id);
                return npc == null ? string.Empty : npc.name;
            }else {
                HeroInfo info = ConfigMgr.Instance.GetHeroInfo(id);
                return info == null ? string.Empty : info.name;
            }
        }
        #endregion

        #region 功法相关
        public static int GetFirstPointOnFloor(int grade, int floor = 0) {
            Dictionary<int, GongfaEffectInfo> dic = ConfigMgr.Instance.GetGongfaEffectInfos();
            // Id of the first effect point with the given grade and floor, where floor defaults to
            // 0; 0 when none exists.
            foreach(GongfaEffectInfo gongfaEffectInfo in dic.Values) {
                if (gongfaEffectInfo.grade == grade && gongfaEffectInfo.floor == floor) {
                    return gongfaEffectInfo.id;
                }
            }
            return 0;
        }
        public static int GetGongfaEndPoint(int gfid) {
            // Resolves the gongfa's grade and delegates, since end points are found per grade
            // here.
            GongfaInfo gf = ConfigMgr.Instance.GetGongfaInfo(gfid);
            return GetGongfaEndPoint_grade(gf.grade);
        }
        public static int GetGongfaEndPoint_grade(int grade) {
            int pid = 0;
            Dictionary<int, GongfaEffectInfo> dic = ConfigMgr.Instance.GetGongfaEffectInfos();
            // The end point is the largest effect id for the grade, or 0 when the grade has no
            // points.
            foreach(GongfaEffectInfo gongfaEffectInfo in dic.Values) {
                if (gongfaEffectInfo.grade == grade && gongfaEffectInfo.id > pid) {
                    pid = gongfaEffectInfo.id;
                }
            }
            return pid;
        }
        public static bool IsGongfaFull(int gfid, int pid) {
            // A pid at or past the end point counts as full: with end point 120, pid 120 and 130
            // are full and 119 is not.
            return GetGongfaEndPoint(gfid) <= pid;
        }
        public static bool IsGongfaFull_grade(int grade, int pid) {
            return GetGongfaEndPoint_grade(grade) <= pid;
        }

        public static GongfaKeyPInfo GetKeyOnGongfaFloor(int gfid, int floor) {
            Dictionary<int, GongfaKeyPInfo> dic = ConfigMgr.Instance.GetGongfaKeyPInfos();
            // First key-point row for this gongfa and floor, or null.
            foreach(GongfaKeyPInfo gongfaKeyPInfo in dic.Values) {
                if (gongfaKeyPInfo.gongfa_id == gfid && gongfaKeyPInfo.floor == floor) {
                    return gongfaKeyPInfo;
                }
            }
            return null;
        }
        public static int GetTotalFloorCnt(int gfid) {
            GongfaInfo gf = ConfigMgr.Instance.GetGongfaInfo(gfid);
            int quality = gf.grade;
            int maxfloor = 0;
            Dictionary<int, GongfaEffectInfo> dic = ConfigMgr.Instance.GetGongfaEffectInfos();
            // The floor count is the highest floor number among effect points of the gongfa's
            // grade. It equals the number of floors only when floors run from 1 without gaps.
            foreach(GongfaEffectInfo gongfaEffectInfo in dic.Values) {
                if (gongfaEffectInfo.grade == quality && gongfaEffectInfo.floor > maxfloor) {
                    maxfloor = gongfaEffectInfo.floor;
                }
            }
            return maxfloor;
        }
        public static Dictionary<int, int> GetKeyPoint(int gfid) {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            GongfaInfo gf = ConfigMgr.Instance.GetGongfaInfo(gfid);
            int quality = gf.grade;
            Dictionary<int, GongfaEffectInfo> geDic = ConfigMgr.Instance.GetGongfaEffectInfos();
            foreach (GongfaEffectInfo gongfaEffectInfo in geDic.Values) {
                // Maps each key point (key_point == 1) of the gongfa's grade to the id of the
                // key-point row on that point's floor. Every such floor needs a key-point row for
                // this gongfa, because the returned row's id is read directly.
                if (gongfaEffectInfo.grade == quality && gongfaEffectInfo.key_point == 1) {
                    dic.Add(gongfaEffectInfo.id, GetKeyOnGongfaFloor(gfid, gongfaEffectInfo.floor).id);
                }
            }
            return dic;
        }

        public static int GetGongfaScore(int grade, int pid) {
            int score = 0;
            Dictionary<int, GongfaEffectInfo> dic = ConfigMgr.Instance.GetGongfaEffectInfos();
            // The score is cumulative: every point of the grade with id up to and including pid
            // adds its score, so a pid past the end point gives the full score.
            foreach (GongfaEffectInfo gongfaEffectInfo in dic.Values) {
                if (gongfaEffectInfo.grade == grade && gongfaEffectInfo.id <= pid) {
                    score += gongfaEffectInfo.score;
                }
            }
            return score;
        }
        public static List<GongfaEffectInfo> GetGongfaPointsOnFloor(int grade, int floor) {
            List<GongfaEffectInfo> ret = new List<GongfaEffectInfo>();
            Dictionary<int, GongfaEffectInfo> dic = ConfigMgr.Instance.GetGongfaEffectInfos();
            // All points on one floor of a grade, in enumeration order.
            foreach (GongfaEffectInfo gongfaEffectInfo in dic.Values) {
                if (gongfaEffectInfo.grade == grade && gongfaEffectInfo.floor == floor) {
                    ret.Add(gongfaEffectInfo);
                }
            }
            return ret;
        }
        #endregion

        #region 商店相关
        public static List<int> GetShopInfoByNeiliID(int neiliID) {
            List<int> pageList = new List<int>();
            Dictionary<int, ShopInfo> dic = ConfigMgr.Instance.GetShopInfos();
            // Collects the distinct pages of shop rows whose lower field equals neiliID, in
            // first-seen order. The Contains check keeps each page once.
            foreach(ShopInfo info in dic.Values) {
                if (info.lower == neiliID && !pageList.Contains(info.page)) {
                    pageList.Add(info.page);
                }
            }
            return pageList;
        }
        #endregion

        #region 传音相关
        /// <summary>
        /// 带参数的自动传功反馈
        /// </summary>
        /// <returns>The course by param.</returns>
        /// <param name="param">Param.</param>
        public static CourseInfo GetCourseByParam(int param) {
            Dictionary<int, CourseInfo> dic = ConfigMgr.Instance.GetCourseInfos();
            // First course row whose para equals param, or null.
            foreach(CourseInfo info in dic.Values) {
                if (info.para == param) {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 导航的某个组
        /// </summary>
        /// <returns>The guide group.</returns>
        /// <param name="group">Group.</param>
        public static List<GuideInfo> GetGuideGroup(int group) {
            List<GuideInfo> list = new List<GuideInfo>();
            Dictionary<int, GuideInfo> dic = ConfigMgr.Instance.GetGuideInfos();
            // Every guide row in the group, unsorted.
            foreach(GuideInfo info in dic.Values) {
                if (info.group == group) {
                    list.Add(info);
                }
            }
            return list;
        }

        public static List<CourseInfo> GetCourseByAge(int age) {
            List<CourseInfo> infos = new List<CourseInfo>();
            Dictionary<int, CourseInfo> dic = ConfigMgr.Instance.GetCourseInfos();
            // Courses whose age_appear equals age exactly.
            foreach(CourseInfo info in dic.Values) {
                if (info.age_appear == age) {
                    infos.Add(info);
                }
            }
            return infos;
        }

        /// <summary>
        /// 获得某品阶下神功可以达到的功力
        /// </summary>
        /// <returns>The skill limit.</returns>
        /// <param name="rank">Rank.</param>
        public static int GetSkillLimit(int rank) {
            // Returns the rank's skill_level_limit, or 0 for a rank missing from the table.
            // GetHighestLvlInSkillGroup and GetSkillMaxLevel both go through here.
            RankInfo rankInfo = ConfigMgr.Instance.GetRankInfo(rank);
            if (rankInfo == null) {
                return 0;
            }
            return rankInfo.skill_level_limit;
        }

        /// <summary>
        /// 各种课程上本次传功和累计传功所得
        /// </summary>
        /// <returns>The course reward.</returns>
        /// <param name="cid">Cid.</param>
        /// <param name="level">Level.</param>
        public static int GetCourseReward(int cid, int level) {
            Dictionary<int, CourseRewardInfo> dic = ConfigMgr.Instance.GetCourseRewardInfos();
            // Reward for the (course, grade) pair; 0 when it is not configured.
            foreach(CourseRewardInfo info in dic.Values) {
                if (info.course == cid && info.grade == level) {
                    return info.reward;
                }
            }
            return 0;
        }
        #endregion

        #region 武林闯关相关
        /// <summary>
        /// 判断本章是不是最后一关
        /// </summary>
        /// <returns><c>true</c>, if last stage was ised, <c>false</c> otherwise.</returns>
        /// <param name="id">Identifier.</param>
        /// <param name="type">Type.</param>
        public static bool IsLastStage(int id, int type) {
            int next = 0;
            // Type 1 asks the main-line chain and type 2 the tower chain. Any other type leaves
            // next at 0 and so reports true.
            if (type == 1) {
                next = ConfigMgr.Instance.GetMainNextStage(id);
            } else if (type == 2) {
                next = ConfigMgr.Instance.GetTowerNextStage(id);
            }
            return next == 0;
        }
        #endregion

        #region 技能树
        public static int GetSkillFloor(int skgid) {
            Dictionary<int, SkillTreeInfo> dic = ConfigMgr.Instance.GetSkillTreeInfos();
            // Floor of the first tree row for the skill group, or 0 when the group has no row.
            foreach(SkillTreeInfo info in dic.Values) {
                if (info.skill_group == skgid) {
                    return info.floor;
                }
            }
            return 0;
        }

        public static SkillTreeInfo GetSkillTreeInfo(int skgid) {
            Dictionary<int, SkillTreeInfo> dic = ConfigMgr.Instance.GetSkillTreeInfos();
            foreach(SkillTreeInfo info in dic.Values) {
                if (info.skill_group == skgid) {
                    return info;
                }
            }
            return null;
        }
        #endregion

        #region 道具编辑器相关
        /// <summary>
        /// 获取道具获得路径
        /// </summary>
        /// <returns>The item route list.</returns>
        /// <param name="rgid">Rgid.</param>
        public static List<ItemRouteInfo> GetItemRouteList(int rgid) {
            List<ItemRouteInfo> ret = new List<ItemRouteInfo>();
            Dictionary<int, ItemRouteInfo> dic = ConfigMgr.Instance.GetItemRouteInfos();
            // All acquisition routes in route group rgid.
            foreach(ItemRouteInfo info in dic.Values) {
                if (info.route_group == rgid) {
                    ret.Add(info);
                }
            }
            return ret;
        }
        #endregion
        #region 装备强化
        /// <summary>
        /// 获得装备强化加成比例
        /// </summary>
        /// <returns>The equip enhance ratio.</returns>
        /// <param name="eid">Eid.</param>
        /// <param name="stars">Stars.</param>
        public static float GetEquipEnhanceRatio(int eid, int stars = 0) {
            // Looks up the item, then its enhance row by level_id, rank and stars as grade, and
            // turns the percentage effect into a ratio, so effect 150 gives 1.5. A missing item or
            // row gives 0.
            ItemInfo info = ConfigMgr.Instance.GetItemInfo(eid);
            if (info != null) {
                EquipEnhanceInfo enInfo = GetEquipEnInfo(info.level_id, info.rank, stars);
                if (enInfo != null) {
                    // 1f makes the division floating point, so effects below 100 are not truncated
                    // to 0.
                    return enInfo.effect * 1f / 100;
                }
            }
            return 0f;
        }
        /// <summary>
        /// 获得强化的info
        /// </summary>
        /// <returns>The equip en info.</returns>
        /// <param name="level_id">Level identifier.</param>
        /// <param name="rank">Rank.</param>
        /// <param name="grade">Grade.</param>
        public static EquipEnhanceInfo GetEquipEnInfo(int level_id, int rank, int grade) {
            // Parameters are ordered (level_id, rank, grade), unlike GetEquipEnhanceExp's (rank,
            // level_id, grade).
            Dictionary<int, EquipEnhanceInfo> dic = ConfigMgr.Instance.GetEquipEnhanceInfos();
            foreach(KeyValuePair<int, EquipEnhanceInfo> pair in dic) {
                if (pair.Value.level_id == level_id && pair.Value.rank == rank && pair.Value.grade==grade) {
                    return pair.Value;
                }
            }
            return null;
        }
        #endregion

        #region 闯关内力相关
        public static int GetNpcNeili(int stageID) {
            StageInfo stage = ConfigMgr.Instance.GetStageInfo(stageID);
            if (stage == null) {
                return 0;
            }
            int total = 0;
            NpcInfo npc = null;
            FightInfo fight = null;
            // Sums the neili of each listed NPC's fight row; an unknown stage gives 0. Every
            // listed NPC and its fight row are used without checks, so they must resolve.
            for (int i = 0; i < stage.Npcs.Count; i++) {
                npc = ConfigMgr.Instance.GetNpcInfo(stage.Npcs[i]);
                fight = ConfigMgr.Instance.GetFightInfo(npc.fight_id);
                total += fight.neili;
            }
            return total;
        }

        public static NeiliInfo GetNeiliInfoByVal(int val) {
            Dictionary<int, NeiliInfo> dic = ConfigMgr.Instance.GetNeiliInfos();
            int total = 0;
            foreach (NeiliInfo info in dic.Values) {
                total += info.exp;
                // Uses the same cumulative walk as GetNeiliInfo but with >=, so a value exactly on
                // a boundary stays in the lower row. With exps 100 and 200, a value of 100 returns
                // the first row, and so does 0 or below.
                if (total >= val) {
                    return info;
                }
            }
            return null;
        }

        public static string GetNeiliDesc(int id) {
            // Resolves the id first, so an unknown id ends up as the empty string from the other
            // overload.
            return GetNeiliDesc(ConfigMgr.Instance.GetNeiliInfo(id));
        }
        public static string GetNeiliDesc(NeiliInfo info) {
            if (info == null) {
                return string.Empty;
            }
            // Appends the sub-level name and then the progress name to level_name, skipping any
            // part whose column holds "0". Level A, sub "0" and progress P give AP.
            string desc = info.level_name;
            if (info.sub_level_name != "0") {
                desc += info.sub_level_name;
            }
            if (info.sub_level_progress_name != "0") {
                desc += info.sub_level_progress_name;
            }
            return desc;
        }
        #endregion

        #region 章节排序
        /// <summary>
        /// Stage counts keyed by chapter. It is null until the first chapter query builds it, and
        /// it is not rebuilt afterwards unless BuildChapterDic is called again.
        /// </summary>
        static Dictionary<int, int> chapterDic = null;
        public static void BuildChapterDic() {
            // Counts stages per chapter across the whole stage table and skips chapter 0. Three
            // stages in chapter 1 and two in chapter 2 give {1:3, 2:2}.
            chapterDic = new Dictionary<int, int>();
            Dictionary<int, StageInfo> dic = ConfigMgr.Instance.GetStageInfos();
            foreach(StageInfo info in dic.Values) {
                if (info.chapter == 0) continue;
                if (!chapterDic.ContainsKey(info.chapter)) {
                    chapterDic.Add(info.chapter, 1);
                }else {
                    chapterDic[info.chapter]++;
                }
            }
        }
        /// <summary>
        /// 获得某章节中的关卡数
        /// </summary>
        /// <returns>The sequence number.</returns>
        /// <param name="chapter">Chapter.</param>
        public static int GetSequenceNum(int chapter) {
            if (chapterDic == null) {
                BuildChapterDic();
            }
            // Returns -1 for a chapter with no stages, which keeps it apart from a real count.
            if (!chapterDic.ContainsKey(chapter)) {
                return -1;
            }
            return chapterDic[chapter];
        }
        public static int GetChapterNum() {
            if (chapterDic == null) {
                BuildChapterDic();
            }
            // Number of distinct nonzero chapters that have at least one stage.
            return chapterDic.Keys.Count;
        }
        /// <summary>
        /// 转换成总体进度
        /// </summary>
        /// <returns>The now sequence.</returns>
        /// <param name="chapter">Chapter.</param>
        /// <param name="now">Now.</param>
        public static int GetNowSequence(int chapter, int now) {
            if (chapterDic == null) {
                BuildChapterDic();
            }
            int sno = 0;

            // Turns a position inside a chapter into an overall position by adding the counts of
            // chapters 1 through chapter - 1. Counts {1:3, 2:2} with chapter 3 and now 1 give 3 +
            // 2 + 1 = 6. Every chapter below chapter must be cached, since the indexer throws
            // KeyNotFoundException otherwise.
            for (int i = 1; i < chapter; i++) {
                sno += chapterDic[i];
            }
            sno += now;
            return sno;
        }
        /// <summary>
        /// 获得所有章节中的关卡总数
        /// </summary>
        /// <returns>The all sequence number.</returns>
        public static int GetAllSequenceNum() {
            if (chapterDic == null) {
                BuildChapterDic();
            }
            int total = 0;
            // Total stages across all nonzero chapters.
            foreach(int no in chapterDic.Values) {
                total += no;
            }
            return total;
        }
        #endregion

        #region 原地探索
        public static List<MapGridInfo> GetCellsListBySectID(int secid)
        {
            List<MapGridInfo> gridInfos = new List<MapGridInfo>();
            Dictionary<int, MapGridInfo> gridDic = ConfigMgr.Instance.GetMapGridInfos();
            // All grid cells of section secid.
            foreach (MapGridInfo info in gridDic.Values)
            {
                if (info.section_id.Equals(secid))
                {
                    gridInfos.Add(info);
                }
            }
            return gridInfos;
        }

    

        public static List<MapSectionInfo> GetSectionListByChapter(int chapterId)
        {
            List<MapSectionInfo> sectionInfos = new List<MapSectionInfo>();

            Dictionary<int, MapSectionInfo> sectionDic = ConfigMgr.Instance.GetMapSectionInfos();
            // All sections of a chapter.
            foreach (MapSectionInfo info in sectionDic.Values)
            {
                if (info.chapter_id.Equals(chapterId))
                {
                    sectionInfos.Add(info);
                }
            }

            return sectionInfos;
        }

        public static List<int> GetNeighborCells(int cellid)
        {
            List<int> neighbors = new List<int>();
            MapGridInfo gridInfo = ConfigMgr.Instance.GetMapGridInfo(cellid);
            List<MapGridInfo> gridInfos = GetCellsListBySectID(gridInfo.section_id);
            foreach (MapGridInfo info in gridInfos)
            {
                // Neighbours are cells of the same section at Manhattan distance 1, so only the
                // four orthogonal cells qualify: diagonals score 2 and the cell itself 0. The cell
                // id must resolve, since gridInfo is used unchecked.
                if (Math.Abs(info.pos_x - gridInfo.pos_x) + Math.Abs(info.pos_y - gridInfo.pos_y) == 1)
                {
                    neighbors.Add(info.id);
                }
            }
            return neighbors;
        }

        public static List<int> GetUnlockGridCells(int cellid)
        {
            List<int> unlockings = new List<int>();
            MapGridInfo gridInfo = ConfigMgr.Instance.GetMapGridInfo(cellid);
            if (gridInfo == null)
            {
                return unlockings;
            }
            // The unlock column has three forms. "0" unlocks the orthogonal neighbours, "-1"
            // unlocks nothing, and anything else is an explicit '&' list of cell ids. A missing
            // cell gives an empty list.
            if (gridInfo.unlock == "0")
            {
                unlockings = GetNeighborCells(cellid);
            }
            else if (gridInfo.unlock != "-1")
            {
                unlockings = ConfigHelper.SplitToIntList(gridInfo.unlock, '&');
            }
            return unlockings;

        }

        public static List<int> GetCellLevels(int cellid)
        {
            MapGridInfo gridInfo = ConfigMgr.Instance.GetMapGridInfo(cellid);
            if (gridInfo == null)
            {
                return new List<int>();
            }
            // Stage ids of the cell in column order, or an empty list for an unknown cell.
            return ConfigHelper.SplitToIntList(gridInfo.level_id, '&');
        }

        public static int GetCellNextLevel(int cellid, int curStage)
        {
            // Returns -1 for a cell without stages and the first stage when curStage is 1. It
            // returns 0 when curStage is the last stage, -1 when curStage is not in the list, and
            // the following stage otherwise. With levels [101, 102, 103], curStage 101 gives 102
            // and 103 gives 0.
            List<int> levelList = GetCellLevels(cellid);
            if (levelList.Count == 0)
            {
                return -1;
            }
            //等于1直接返回第一个关卡id
            if (curStage == 1)
            {
                return levelList[0];
            }
            //表示已经通关，则返回0
            if (curStage == levelList.Last())
            {
                return 0;
            }

            int curStageIndex = levelList.IndexOf(curStage);

            if (curStageIndex < 0)
            {
                return -1;
            }

            return levelList[curStageIndex + 1];
        }

        public static List<StageInfo> GetCellLevelInfos(int cellid)
        {
            List<StageInfo> levelInfos = new List<StageInfo>();
            MapGridInfo gridInfo = ConfigMgr.Instance.GetMapGridInfo(cellid);
            if (gridInfo == null)
            {
                return levelInfos;
            }

            // Category 3 cells always return an empty list, whatever their level column holds.
            if (gridInfo.category == 3)
            {
                return levelInfos;
            }
            List<int> levels = ConfigHelper.SplitToIntList(gridInfo.level_id, '&');
            for(int i=0;i<levels.Count;i++)
            {
                levelInfos.Add(ConfigMgr.Instance.GetStageInfo(levels[i]));
            }
            return levelInfos;
        }

        public static int GetCellNeili(int cellid)
        {
            MapGridInfo gridInfo = ConfigMgr.Instance.GetMapGridInfo(cellid);
            if (gridInfo == null)
            {
                return 0;
            }

            int cellNeili = 0;
            // Only categories 1 and 2 have a value: the largest GetNpcNeili among the cell's
            // stages, not the sum. Other categories give 0.
            if (gridInfo.category == 1 || gridInfo.category == 2)
            {
                List<StageInfo> infos = ConfigHelper.GetCellLevelInfos(cellid);
                int mN = 0;
                for (int i = 0; i < infos.Count; i++)
                {
                    mN = GetNpcNeili(infos[i].id);
                    if (cellNeili < mN)
                    {
                        cellNeili = mN;
                    }
                }
            }
            return cellNeili;
        }
        #endregion

        #region 道具编辑器用
        /// <summary>
        /// 获取同组的合成id列表
        /// </summary>
        /// <returns>The compose group.</returns>
        /// <param name="group">Group.</param>
        public static List<int> GetComposeGroup(int group) {
            List<int> tmplist = new List<int>();
            Dictionary<int, ItemComposeInfo> dic = ConfigMgr.Instance.GetItemComposeInfos();
            foreach(ItemComposeInfo info in dic.Values) {
                if (info.group == group) {
                    tmplist.Add(info.id);
                }
            }
            // Sorts compose ids ascending so the order does not depend on table enumeration.
            tmplist.Sort();
            return tmplist;
        }
        #endregion
        #region 跑马灯
        public static List<string> GetLampTextByGroup(int gid)
        {
            List<string> ls = new List<string>();
            Dictionary<int, LampInfo> dic = ConfigMgr.Instance.GetLampInfos();
            foreach (LampInfo info in dic.Values)
            {
                // Texts of every lamp row in the group, unsorted.
                if (info.group == gid)
                {
                    ls.Add(info.desc);
                }
            }
            return ls;
        }
        #endregion

        #region 营地
        /// <summary>
        /// 某类建筑某等级的升级信息（当前产出与下一级消耗）
        /// </summary>
        public static TentUpgradeInfo GetTUInfo(int category, int level)
        {
            Dictionary<int, TentUpgradeInfo> dic = ConfigMgr.Instance.GetTentUpgradeInfos();
            // Upgrade row for a building category at a level, or null when that level is not
            // configured.
            foreach (TentUpgradeInfo info in dic.Values)
            {
                if (info.category == category && info.level == level)
                {
                    return info;
                }
            }
            return null;
        }
        #endregion
    }
}
