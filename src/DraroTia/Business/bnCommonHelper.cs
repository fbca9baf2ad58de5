/*
 * Static helpers that combine a PlayerData (its heroes, skills, stuff and profiles) with
 * configuration tables from ConfigMgr and ConfigHelper to produce derived values. These values
 * include force scores, property comparisons across ranks, levels worked out from accumulated
 * experience, and equipment bonuses. Other helpers check whether enhancing, composing or learning
 * is possible, price shop refreshes, and report map progress and cell states. The methods take the
 * player or config ids as input and return computed results. The only state the class itself holds
 * is the pair of refresh-price tables, which InitShopRePrice builds on the first
 * CalcShopRefreshPrice call. Several calculations reuse one another: the rank comparison maps call
 * ForceScoreCalc(gid, rank, level) and GetHeroPropValue, the equipment checks call
 * ForceScoreCalc_Equip and GetStuffCount, and GetGridStateDic spreads states through the recursive
 * ChangeGridState.
 */
using UnityEngine;
using DraroTia.Battle;
using System.Collections.Generic;
using DraroTia;
using Game.Config;
using Swift.Lib;
using System;
using Swift;
using System.Linq;

namespace DraroTia.Business
{
    public static class bnCommonHelper
    {
        /// <summary>
        /// Stays null until CalcShopRefreshPrice first triggers InitShopRePrice. Keys are the
        /// level_id of the player's NeiliInfo and values are the base refresh price for that level.
        /// </summary>
        static Dictionary<int, int> dicRefreshPrice;      //刷新商店需要的钱 
        /// <summary>
        /// Keys are the value read from statistic "33" plus one, and values are the multiplier
        /// applied to the base price. Keys run from 1 to 10 only, so any higher number has no
        /// entry.
        /// </summary>
        static Dictionary<int, int> dicRefreshPriceTimes;//刷新商店需要的消耗倍数
        /// <summary>
        /// 获取英雄的功法gid列表
        /// </summary>
        /// <param name="player"></param>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static List<int> GetHeroSkillGidList(PlayerData player, Hero hero)
        {
            // Each of the hero's slot tokens S1, S2 and S3 is queried in turn, and a slot that
            // yields no Skill is skipped. The list therefore holds 0 to 3 gids in slot order with
            // the gaps closed up, so a list index need not equal a slot number.
            List<int> list = new List<int>();
            Skill sk;
            sk = player.SkillMgr.Query(hero.S1) as Skill;
            if (sk != null)               
            {
                list.Add(sk.gid);
            }
            sk = player.SkillMgr.Query(hero.S2) as Skill;
            if (sk != null)
            {
                list.Add(sk.gid);
            }
            sk = player.SkillMgr.Query(hero.S3) as Skill;
            if (sk != null)
            {
                list.Add(sk.gid);
            }
            return list;
        }
        /// <summary>
        /// 玩家是否获得了某本功法（）
        /// </summary>
        /// <param name="player"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public static bool HasSkill(PlayerData player, int gid)
        {
            // Entries with priv set are ignored, so a gid held only as a priv skill reports false.
            // The first non-priv match returns true.
            foreach (Skill sk in player.SkillMgr.Values)
            {
                if (sk.priv) continue;
                if(sk.gid == gid)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool HasNotice(PlayerData player, int nid)
        {
            // Linear scan comparing notice ids. An empty notice collection gives false.
            foreach (NoticeData n in player.Notice.Values)
            {
                if (n.id == nid)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 计算战力 （英雄）
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static int ForceScoreCalc(Hero hero)
        {
            float b;
            // Weighted sum: HP counts a quarter, attack triple and defence double. The three base
            // stats, the three resistances and Quick count once each, and hit, block, dodge,
            // critical and critical protect count a tenth. Example: HP 400, Attack 50, Defend 30
            // and everything else 0 gives 100 + 150 + 60 = 310.
            b = hero.HP * 0.25f + hero.Attack * 3 + hero.Defend * 2 + hero.Agi + hero.Str + hero.Mag + hero.Weapon_resistance
                     + hero.Surgery_resistance + hero.Magic_resistance + hero.Hit * 0.1f + hero.Block * 0.1f + hero.Dodge * 0.1f
                     + hero.Critical * 0.1f + hero.CriticalProtect * 0.1f + hero.Quick;
            // Neili is weighted like HP, so adding 200 Neili to the example above raises 310 to
            // 360.
            b += hero.Neili * 0.25f;
            // Math.Round defaults to rounding halves to even, so 310.5 becomes 310 while 311.5
            // becomes 312.
            return (int)Math.Round(b);
        }
        public static int ForceScoreCalc(PlayerData player)
        {
            // Scores whichever hero HeroMgr.GetHero returns. A player without one scores 0.
            Hero hero = player.HeroMgr.GetHero();
            if (hero != null)
                return ForceScoreCalc(hero);
            return 0;
        }
        /// <summary>
        /// 计算配置英雄战力
        /// </summary>
        /// <param name="gid"></param>
        /// <param name="rank"></param>
        /// <returns></returns>
        public static int ForceScoreCalc(int gid, int rank, int level)
        {
            // Both lookups are dereferenced without checks, so the gid, rank and level must exist
            // in config. Each stat is its init value plus its grow value times the level's
            // grow_ratio, weighted 3 for attack, 2 for defend, 0.25 for hp and 1 each for agi, str
            // and mag. Example: attack_init 10, attack_grow 2, grow_ratio 5 gives (10 + 10) * 3 =
            // 60. Resistances, ratings, Quick and Neili play no part in this config score.
            HeroInfo hinfo = ConfigHelper.GetHeroInfo(gid, rank);
            HeroGradeInfo ginfo = ConfigMgr.Instance.GetHeroGradeInfo(level);
            float b = 0;
            b += (hinfo.attack_init + hinfo.attack_grow * ginfo.grow_ratio) * 3;
            b += (hinfo.defend_init + hinfo.defend_grow * ginfo.grow_ratio) * 2;
            b += (hinfo.hp_init + hinfo.hp_grow * ginfo.grow_ratio) * 0.25f;
            b += (hinfo.agi_init + hinfo.agi_grow * ginfo.grow_ratio) * 1;
            b += (hinfo.str_init + hinfo.str_grow * ginfo.grow_ratio) * 1;
            b += (hinfo.mag_init + hinfo.mag_grow * ginfo.grow_ratio) * 1;
            return (int)Math.Round(b);
        }

        /// <summary>
        /// 计算npc配置战力
        /// </summary>
        /// <param name="npc"></param>
        /// <returns></returns>
        public static int ForceScoreCalc(NpcInfo npc)
        {
            // Scores an NPC from the FightInfo its fight_id names, using the same weights as the
            // Hero overload so the two scores are comparable. Here ctc and ctcp stand where
            // Critical and CriticalProtect stand there.
            FightInfo finfo = ConfigMgr.Instance.GetFightInfo(npc.fight_id);
            float b = finfo.hp * 0.25f + finfo.attack * 3 + finfo.defend * 2 + finfo.agi + finfo.str + finfo.mag + finfo.weapon_resistance
                     + finfo.surgery_resistance + finfo.magic_resistance + finfo.hit * 0.1f + finfo.block * 0.1f + finfo.dodge * 0.1f
                     + finfo.ctc * 0.1f + finfo.ctcp * 0.1f + finfo.quick;
            b += finfo.neili * 0.25f;
            return (int)Math.Round(b);
        }
        
        /// <summary>
        /// Estimates the score gained from one more level. Only the weighted grow values are
        /// summed, because the init values cancel out between two levels. The sum is then scaled by
        /// the difference in grow_ratio between level and level + 1. Example: attack_grow 2 and
        /// defend_grow 3 give 6 + 6 = 12, and ratios 4 and 5 give a delta of 12 * 1 = 12.
        /// </summary>
        public static int ForceScoreDeltaCalc(HeroInfo info, int level)
        {
            HeroGradeInfo grade1 = ConfigMgr.Instance.GetHeroGradeInfo(level);
            HeroGradeInfo grade2 = ConfigMgr.Instance.GetHeroGradeInfo(level + 1);

            float n = info.attack_grow * 3 + info.defend_grow * 2 + info.hp_grow * 0.25f
                        + info.agi_grow * 1 + info.str_grow * 1 + info.mag_grow * 1;
            // If either grade is missing, for example when level + 1 has no row, the scaling is
            // skipped. The raw weighted grow sum is then returned rather than 0.
            if (grade1 != null && grade2 != null)
            {
                n = n * (grade2.grow_ratio - grade1.grow_ratio);
            }
            return (int)Math.Round(n);
        }
        /// <summary>
        /// 计算配置装备战力
        /// </summary>
        /// <param name="eid"></param>
        /// <returns></returns>
        public static int ForceScoreCalc_Equip(int eid)
        {
            // Only items whose type is EquipSlot have a score, and any other type returns 0. The
            // score is read directly from the EquipPropInfo named by the item's relation field
            // rather than computed from its stats.
            ItemInfo iinfo = ConfigMgr.Instance.GetItemInfo(eid);
            if (iinfo.type != (int)GlobalConst.StuffType.EquipSlot)
            {
                return 0;
            }
            EquipPropInfo pinfo = ConfigMgr.Instance.GetEquipPropInfo(iinfo.relation);
            return pinfo.score;
        }

        /// <summary>
        /// 升段前后属性对比
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static Dictionary<string, int[]> PropChangeAfterUpgrade(Hero hero)
        {
            Dictionary<string, int[]> map = new Dictionary<string, int[]>();
            // Compares the hero's current Quality r1 with the rank one below it, r2. Every array
            // is ordered [value at r2, value at r1], so index 0 is the lower rank and index 1 the
            // current rank.
            int r1 = hero.Quality;
            int r2 = hero.Quality - 1;

            
            // rinfo1 belongs to the lower rank r2 and rinfo2 to the current rank r1, matching the
            // [lower, current] order of the arrays.
            RankInfo rinfo1 = ConfigMgr.Instance.GetRankInfo(r2);
            RankInfo rinfo2 = ConfigMgr.Instance.GetRankInfo(r1);
            // Every column uses hero.hInfo.group as the gid and the hero's current Level, so only
            // the rank differs between the two values of each pair.
            map.Add("战力", new int[] { bnCommonHelper.ForceScoreCalc(hero.hInfo.group, r2, hero.Level), bnCommonHelper.ForceScoreCalc(hero.hInfo.group, r1, hero.Level) });
            map.Add("上限", new int[] { rinfo1.grade_limit, rinfo2.grade_limit });
            map.Add("气海", new int[] { rinfo1.skill_grade, rinfo2.skill_grade });

            map.Add("气血", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "气血", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "气血", hero.Level) });
            map.Add("攻击", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "攻击", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "攻击", hero.Level) });
            map.Add("防御", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "防御", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "防御", hero.Level) });
            map.Add("兵器", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "兵器", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "兵器", hero.Level) });
            map.Add("外功", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "外功", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "外功", hero.Level) });
            map.Add("内功", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "内功", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "内功", hero.Level) });

            return map;
        }
        public static Dictionary<string, int[]> PropChangeBeforeUpgrade(Hero hero)
        {
            Dictionary<string, int[]> map = new Dictionary<string, int[]>();
            // Looks forward instead: r1 is the current Quality and r2 the next rank, and each
            // array is [current, next]. The keys match PropChangeAfterUpgrade, though 气海 is added
            // after 防御 here.
            int r1 = hero.Quality;
            int r2 = hero.Quality + 1;
            
            RankInfo rinfo1 = ConfigMgr.Instance.GetRankInfo(r1);
            RankInfo rinfo2 = ConfigMgr.Instance.GetRankInfo(r2);

            map.Add("战力", new int[] { bnCommonHelper.ForceScoreCalc(hero.hInfo.group, r1, hero.Level), bnCommonHelper.ForceScoreCalc(hero.hInfo.group, r2, hero.Level) });
            map.Add("上限", new int[] { rinfo1.grade_limit, rinfo2.grade_limit });

            map.Add("气血", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "气血", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "气血", hero.Level) });
            map.Add("攻击", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "攻击", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "攻击", hero.Level) });
            map.Add("防御", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "防御", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "防御", hero.Level) });
            map.Add("气海", new int[] { rinfo1.skill_grade, rinfo2.skill_grade });
            map.Add("兵器", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "兵器", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "兵器", hero.Level) });
            map.Add("外功", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "外功", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "外功", hero.Level) });
            map.Add("内功", new int[] { bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r1, "内功", hero.Level), bnCommonHelper.GetHeroPropValue(hero.hInfo.group, r2, "内功", hero.Level) });

            return map;
        }

        /// <summary>
        /// Returns the absolute difference of one property between two ranks at the same level, so
        /// the order of rank1 and rank2 does not matter. Example: 120 and 150 give 30 either way.
        /// </summary>
        public static int HeroRankDeltaPropCalc(int gid, int rank1, int rank2, string prop, int level)
        {
            int p1 = bnCommonHelper.GetHeroPropValue(gid, rank1, prop, level);
            int p2 = bnCommonHelper.GetHeroPropValue(gid, rank2, prop, level);
            int res = p1 - p2;

            return Math.Abs(res);
        }

        /// <summary>
        /// 获取配置与重生无关，仅与段位关联
        /// </summary>
        /// <param name="gid"></param>
        /// <param name="rank"></param>
        /// <param name="prop"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetHeroPropValue(int gid, int rank, string prop, int level)
        {
            // Each key selects one HeroInfo stat, computed as init plus grow times grow_ratio and
            // then rounded. An unrecognised key leaves v at 0 and returns 0.
            float v = 0;
            HeroInfo hinfo = ConfigHelper.GetHeroInfo(gid, rank);
            HeroGradeInfo ginfo = ConfigMgr.Instance.GetHeroGradeInfo(level);
            // A missing HeroInfo for this gid and rank yields 0 for every key, and this return
            // happens before ginfo is read.
            if (hinfo == null)
            {
                return 0;
            }
            switch (prop)
            {
                // The 战力 key delegates to the config force score, which looks up the HeroInfo and
                // HeroGradeInfo again on its own.
                case "战力":
                    v = ForceScoreCalc(gid, rank, level);
                    break;
                case "气血":
                    v = hinfo.hp_init + hinfo.hp_grow * ginfo.grow_ratio;
                    break;
                case "攻击":
                    v = hinfo.attack_init + hinfo.attack_grow * ginfo.grow_ratio;
                    break;
                case "防御":
                    v = hinfo.defend_init + hinfo.defend_grow * ginfo.grow_ratio;
                    break;
                // The keys map to stats by the cases here: 兵器 reads agi, 外功 reads str and 内功 reads
                // mag.
                case "兵器":
                    v = hinfo.agi_init + hinfo.agi_grow * ginfo.grow_ratio;
                    break;
                case "外功":
                    v = hinfo.str_init + hinfo.str_grow * ginfo.grow_ratio;
                    break;
                case "内功":
                    v = hinfo.mag_init + hinfo.mag_grow * ginfo.grow_ratio;
                    break;
            }
            return (int)Math.Round(v);
        }
        /// <summary>
        /// 大概算一下等级，需要遍历数值表，自用
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static int EquipLevelCalc(int rank, int level_id, int exp, out int left)
        {
            // Walks the enhance rows for one rank and level_id in ascending grade, subtracting
            // each row's required from exp while it can be paid. The first row that cannot be paid
            // gives grade - 1 as the level, with the unspent exp in left. Example: rows for grades
            // 1, 2 and 3 requiring 10, 20 and 30, with exp 35: 10 and 20 are paid, 5 remains,
            // grade 3 fails, and the result is 2 with left 5.
            left = exp;
            Dictionary<int, EquipEnhanceInfo> lst = ConfigMgr.Instance.GetEquipEnhanceInfos();
            List<EquipEnhanceInfo> valid = new List<EquipEnhanceInfo>();
            foreach (EquipEnhanceInfo info in lst.Values)
            {
                if (info.rank == rank && info.level_id == level_id)
                {
                    valid.Add(info);
                }
            }
            // When no row matches this rank and level_id, the result is 0 and left holds the whole
            // exp.
            if (valid.Count == 0)
            {
                return 0;
            }
            // Dictionary value order is not defined, so the rows are sorted by grade before the
            // cumulative subtraction runs.
            valid.Sort((EquipEnhanceInfo a, EquipEnhanceInfo b) => { return a.grade.CompareTo(b.grade); });
            for (int i = 0; i < valid.Count; i++)
            {
                if ( valid[i].required <= exp)
                {
                    exp -= valid[i].required;
                    continue;
                }
                left = exp;
                return valid[i].grade - 1;
            }
            // When every row is paid, the result is the highest grade and left holds the exp
            // beyond the last requirement.
            left = exp;
            return valid[valid.Count - 1].grade;   
        }
        /// <summary>
        /// 算门派等级，task_id代表门派阶级，而非门派等级
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="left"></param>
        /// <returns></returns>
        public static int SectLevelCalc(int exp, out int left)
        {
            // Uses the same cumulative walk as EquipLevelCalc over all sect grade rows, but
            // without sorting. The rows are paid in the enumeration order of the dictionary's
            // values, so the result follows grade order only if that enumeration does.
            left = exp;
            Dictionary<int, SectGradeInfo> lst = ConfigMgr.Instance.GetSectGradeInfos();
            List<SectGradeInfo> valid = lst.Values.ToList();
            for (int i = 0; i < valid.Count; i++)
            {
                if (valid[i].cost_sect_exp <= exp)
                {
                    exp -= valid[i].cost_sect_exp;
                    continue;
                }
                left = exp;
                return valid[i].grade -1;
            }
            left = exp;
            // When every cost is covered, the last row's grade is returned and left holds the
            // surplus exp.
            return valid[valid.Count - 1].grade;
        }

        /// <summary>
        /// 获取英雄装备提供的属性参数
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static DeltaData HeroEquipAddCalc(string prop, Hero hero)
        {
            // Sums the flat Plus and the percentage Ratio of one property across all equipped
            // items. A null hero gives DeltaData.Empty.
            if (hero == null)
            {
                return DeltaData.Empty;
            }
            DeltaData result = DeltaData.Empty;
            PlayerData player = hero.GetOwner<PlayerData>();
            // The Equip values are stuff tokens. Null or empty tokens are skipped, and each
            // remaining token is resolved through the owning player's StuffMgr.
            foreach (string st in hero.Equip.Values)
            {
                if (string.IsNullOrEmpty(st))
                {
                    continue;
                }
                // DeltaData's + operator accumulates the result. A token that does not resolve to
                // a Stuff adds EquipAddCalc's empty result.
                result += bnCommonHelper.EquipAddCalc(player.StuffMgr.Query(st) as Stuff, prop);
            }
            return result;
        }
        public static DeltaData EquipAddCalc(Stuff st, string prop)
        {
            // Starts from DeltaData.Empty, which is also the result for a null item. A non-null
            // item's flat and percent bonus are both scaled by the enhance bonus for its id and
            // level.
            DeltaData result = DeltaData.Empty;
            if (st != null)
            {
                EquipPropInfo epInfo = ConfigMgr.Instance.GetEquipPropInfo(st.stInfo.relation);
                int p = 0;
                int ratio = 0;

                // These keys are English ("hp", "attack", "defence" and so on), unlike the Chinese
                // keys of GetHeroPropValue. "quick" and any unknown key leave both values at 0.
                switch (prop)
                {
                    case "hp":
                        p = epInfo.add_hp;
                        ratio = epInfo.add_hp_percent;
                        break;
                    case "attack":
                        p = epInfo.add_attack;
                        ratio = epInfo.add_attack_percent;
                        break;
                    case "defence":
                        p = epInfo.add_defend;
                        ratio = epInfo.add_defend_percent;
                        break;
                    case "str":
                        p = epInfo.add_str;
                        ratio = epInfo.add_str_percent;
                        break;
                    case "agi":
                        p = epInfo.add_agi;
                        ratio = epInfo.add_agi_percent;
                        break;
                    case "mag":
                        p = epInfo.add_mag;
                        ratio = epInfo.add_mag_percent;
                        break;
                    case "quick":
                        p = 0;
                        ratio = 0;
                        break;
                }

                // Because bonus is a float, the arithmetic is done in float and rounded once at
                // the end. Example: add_attack 40 with bonus 25 gives 40 * 125 / 100 = 50.
                float bonus = ConfigHelper.GetEquipEnhanceRatio(st.id, st.Level);
                result.Plus = (int)Math.Round(p * (100 + bonus) / 100);
                result.Ratio = (int)Math.Round(ratio * (100 + bonus) / 100);
                return result;
            }
            return result;
        }
        public static bool HasFreeEquipForHero(PlayerData player, int subtype)
        {
            // Returns true as soon as one unused EquipSlot item of the given sub_type exists. No
            // score comparison is made, unlike HasBetterEquipForHero.
            foreach (Stuff st in player.StuffMgr.Values)
            {
                if (st.Used) continue;
                if (st.stInfo.type != (int)GlobalConst.StuffType.EquipSlot) continue;
                if (st.stInfo.sub_type != subtype) continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same filters as HasFreeEquipForHero, but an item counts only if its configured
        /// score is strictly above oldforce, so an equal score does not count.
        /// </summary>
        public static bool HasBetterEquipForHero(PlayerData player, int subtype, int oldforce)
        {
            foreach (Stuff st in player.StuffMgr.Values)
            {
                if (st.Used) continue;
                if (st.stInfo.type != (int)GlobalConst.StuffType.EquipSlot) continue;
                if (st.stInfo.sub_type != subtype) continue;
                if (bnCommonHelper.ForceScoreCalc_Equip(st.id) > oldforce)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool HasEnhanceMat(PlayerData player)
        {
            foreach (Stuff st in player.StuffMgr.Values)
            {
                // Items with id 7 or 8 count regardless of their Used flag or type, because this
                // test comes before the type filter. Any other item counts only if it is an unused
                // EquipSlot.
                if (st.id == 7 || st.id == 8)
                {
                    return true;
                }
                if (st.stInfo.type != (int)GlobalConst.StuffType.EquipSlot)
                {
                    continue;
                }
                if (!st.Used)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool HasFreeSkillForHero(PlayerData player, Hero hero)
        {
            // When all three slots are filled, false is returned without scanning the skill list.
            if (hero.HasSkill(1) && hero.HasSkill(2) && hero.HasSkill(3))
            {
                return false;
            }
            List<int> heroskillgid = bnCommonHelper.GetHeroSkillGidList(player, hero);
            int ht = hero.hInfo.type;
            // A candidate must be non-priv and not Used, and its gid must not match any skill
            // already in the hero's slots. A second copy of an equipped gid therefore does not
            // count.
            foreach (Skill sk in player.SkillMgr.Values)
            {
                if (sk.priv) continue;
                if (sk.Used) continue;
                if (heroskillgid.Contains(sk.gid)) continue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查高手试炼表
        /// </summary>
        /// <param name="info"></param>
        /// <param name="skills">三个功法</param>
        /// <returns></returns>
        public static bool CheckTrial(TrialInfo info, int[] skills, out int rCnt, out int prob2, out int prob3, out List<int> catLst)
        {
            //玩家满足的类型有哪些
            catLst = new List<int>();
            //功法点是否满足需求
            rCnt = 0;
            prob2 = prob3 = 0;
            // Null info, a null skills array, or a length other than 3 fails early. The out values
            // stay at their defaults: an empty list and zeros.
            if (info == null) return false;
            if (skills == null || skills.Length != 3)
            {
                return false;
            }
            // A zero entry is treated as an empty slot: it adds no category and cannot raise rCnt.
            // Each non-zero gid adds its category to catLst and counts once if its rank's rank
            // value reaches require_rank.
            for (int i = 0; i < skills.Length; i++)
            {
                if (skills[i] == 0) continue;
                SkillInfo sk = ConfigHelper.GetSkillGroupInfo(skills[i]);
                catLst.Add(sk.category);
                RankInfo rank = ConfigMgr.Instance.GetRankInfo(sk.rank);
                if (rank.rank >= info.require_rank)
                {
                    rCnt++;
                }
            }
            // Once past the argument checks, both probabilities are computed before any
            // requirement is tested, so the out values are filled even when the method later
            // returns false. Slots 0 and 1 use factor 1, and slots 1 and 2 use factor 0.8.
            prob2 = BattleCalc.CalcSkillProb_Gid(skills[0], skills[1], (1f));
            prob3 = BattleCalc.CalcSkillProb_Gid(skills[1], skills[2], (0.8f));
            if (rCnt < info.require_rank_num)
            {
                return false;
            }
            // Required categories are matched as a multiset: each match removes one entry from a
            // copy, so a category listed twice needs two skills of it. Example: required [A, A]
            // against player categories [A, B, C] fails on the second A.
            List<int> catCopy = new List<int>(catLst);
            for (int i = 0; i < info.Categories.Count; i++)
            {
                if (catCopy.Contains(info.Categories[i]))
                {
                    catCopy.Remove(info.Categories[i]);
                    continue;
                }
                return false;
            }
            // Both probability thresholds are inclusive, so equal values pass.
            if (prob2 < info.require_probability_2)
            {
                return false;
            }
            if (prob3 < info.require_probability_3)
            {
                return false;
            }
            return true;
        }
        public static bool CanReadSlogan(int rank)
        {
            // Compares against the numeric value of SkillRank.r0, so any rank at or above it
            // qualifies.
            return rank >= (int)GlobalConst.SkillRank.r0;
        }

        public static bool HasSignReward(PlayerData player)
        {
            // Checks days 1 to 7, with day i stored in bit i of Profile.Sign and bit 0 unused.
            // Days later than the number of days since registration plus one are not yet reachable
            // and end the scan. Example: registration two days ago gives n = 2, so days 1 to 3 are
            // checked, and a Sign of 0b1110 returns false.
            for (int i = 1; i <= 7; i++)
            {
                DateTime nowday = TimeUtil.GetTodayDate();
                DateTime regday = TimeUtil.GetDateTime(player.Profile.RegisterTime);
                int n = TimeUtil.DaysBetweenTwoDateTime(regday, nowday);
                if ((n + 1) < i)
                {
                    break;
                }
                if ((player.Profile.Sign & (1 << i)) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static int GetStuffCount(PlayerData player, int id, bool includeUsed = false)
        {
            // Sums Count across all stacks with a matching id. Stacks flagged Used are skipped
            // unless includeUsed is true.
            int count = 0;
            foreach (Stuff st in player.StuffMgr.Values)
            {
                if (!includeUsed && st.Used) continue;
                if (id == st.id)
                {
                    count += st.Count;
                }
            }
            return count;
        }

        public static int GetUnusedStuffCount(PlayerData player, int id)
        {
            // Uses the same test as GetStuffCount with includeUsed false: only unused stacks with
            // a matching id are summed.
            int count = 0;
            foreach (Stuff st in player.StuffMgr.Values)
            {
                if (id == st.id && !st.Used)
                {
                    count += st.Count;
                }
            }
            return count;
        }

        /// <summary>
        /// 装备位现在能否强化：穿着装备、未到上限、魔力已到、材料足够
        /// </summary>
        public static bool CheckCanEnhance(PlayerData player, int index)
        {
            // The checks run in order: equipment is present in the slot, the slot is below its
            // maximum level, NeiliID has reached the next level's required_neili_id, then every
            // cost for lvl + 1. The hero from GetHero is used directly, so the player must have
            // one.
            Hero hero = player.HeroMgr.GetHero();
            if (!hero.HasEquip(index))
            {
                return false;
            }
            int lvl = hero.GetSlotLevel(index);
            if (lvl >= ConfigHelper.GetMaxSlotEnhanceLevel(index))
            {
                return false;
            }
            if (player.Profile.NeiliID < ConfigHelper.GetSlotEnhanceInfo(index, lvl + 1).required_neili_id)
            {
                return false;
            }
            Dictionary<int, int> mats;
            Dictionary<int, int> equips;
            // The mats are checked through CostMgr.GetNum, while the equips are checked through
            // GetStuffCount's default of unused stacks only. Used items therefore never satisfy an
            // equipment requirement.
            ConfigHelper.GetSlotEnhanceRequire(index, lvl + 1, out mats, out equips);
            foreach (var pair in mats)
            {
                if (CostMgr.Instance.GetNum(player, pair.Key) < pair.Value)
                {
                    return false;
                }
            }
            foreach (var pair in equips)
            {
                if (GetStuffCount(player, pair.Key) < pair.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 装备位在lvl级时所加的属性：该装备位能加的每一项都列出（未加为0）
        /// </summary>
        public static Dictionary<string, int> SlotPropCalc(PlayerData player, int index, int lvl)
        {
            // The keys of the slot's maximum-level table are taken as the full list of properties,
            // and each is filled with its value at lvl. TryGetValue leaves val at 0 for a key that
            // is missing at that level. Example: the maximum level has hp and attack, and level 2
            // has only hp 30, giving hp 30 and attack 0.
            Dictionary<string, int> now = ConfigHelper.GetSlotUpgradePropVal(index, lvl, 0);
            Dictionary<string, int> result = new Dictionary<string, int>();
            foreach (string key in ConfigHelper.GetSlotUpgradePropVal(index, ConfigHelper.GetMaxSlotEnhanceLevel(index), 0).Keys)
            {
                int val;
                now.TryGetValue(key, out val);
                result.Add(key, val);
            }
            return result;
        }

        public static bool IsCondGpActive(PlayerData player, int gpid = 0)
        {
            // Every condition in the group must have a non-zero state. An empty group counts as
            // active.
            List<CondInfo> clst = ConfigHelper.GetConditionsInGp(gpid);
            for (int i = 0; i < clst.Count; i++)
            {
                if (player.GrowProfile.GetCondState(clst[i].id) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsGongfaActive(int pid)
        {
            // Any positive page id counts as progress, while 0 or a negative value means none.
            return pid > 0;
        }
        /// <summary>
        /// 书籍界面 根据某层左右侧的进度情况 获得下一个需要展示的页面
        /// 如果pid == 0 表示第一次修炼
        /// 该层已经读完了返回最后一个页面的id
        /// </summary>
        /// <param name="grade"></param>
        /// <param name="pid"></param>
        /// <returns></returns>
        public static int GetNextGongfaPoint(int grade, int pid)
        {
            // With progress, the result stays on pid once the grade is full and otherwise advances
            // to pid + 1, which requires page ids within a floor to be consecutive. Without
            // progress, the result is the floor's first point.
            int next = 0;
            if (IsGongfaActive(pid))
            {
                if (ConfigHelper.IsGongfaFull_grade(grade, pid))
                {
                    next = pid;
                }
                else
                {
                    next = pid + 1;
                }
            }
            else
            {
                next = ConfigHelper.GetFirstPointOnFloor(grade);
            }
            return next;
        }

        /// <summary>
        /// 玩家当前的进阶目标；目标表不随游戏发布（ConfigMgr 不读），没有目标时为 null
        /// </summary>
        public static TargetInfo GetPlayerTargetInfo(PlayerData player)
        {
            return null;
        }

        /// <summary>
        /// 检查绝技是否属于公共技能
        /// </summary>
        /// <param name="player"></param>
        /// <param name="skgid"></param>
        /// <returns></returns>
        public static Skill GetPublicSkill(PlayerData player, int skgid)
        {
            // Returns the first non-priv skill whose gid matches. Priv skills are never returned,
            // even when their gid matches.
            Skill sk = null;
            foreach (Entity ent in player.SkillMgr.Values)
            {
                sk = (Skill)ent;
                if (sk.priv)
                {
                    continue;
                }
                if (sk.gid == skgid)
                {
                    return sk;
                }
            }
            return null;
        }

        public static Skill GetPublicSkill(PlayerData player, string herotoken)
        {
            // Resolves the hero by token, then looks up the public skill whose gid equals the
            // hero's HeroInfo skill_1. The result is null if the token is unknown or no such
            // public skill exists.
            Hero hero = player.HeroMgr.Query(herotoken) as Hero;
            if (hero == null)
            {
                return null;
            }

            return GetPublicSkill(player,hero.hInfo.skill_1);
        }
        /// <summary>
        /// 武学突破花费计算
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static int CalcMoneyOnEnhance(int exp)
        {
            // Linear cost: 50 exp costs 500.
            return exp * 10;
        }

        /// <summary>
        /// 计算自动战斗花费
        /// </summary>
        /// <param name="times"></param>
        /// <returns></returns>
        public static int CalcAutoBattleCost(int times)
        {
            // Any positive number of runs costs a flat 1, and zero or negative costs 0, whatever
            // the count.
            return times > 0 ? 1 : 0;
        }

        public static int GetCourseReward(PlayerData player, CourseInfo cInfo)
        {
            // For category 7, the reward depends on the level of the player's skill whose gid is
            // cInfo.para, and it stays 0 if the player lacks that skill. Every other category uses
            // level 1.
            int reward = 0;
            if (cInfo.category == 7)
            {
                Skill skill = player.SkillMgr.GetSkill_gid(cInfo.para);
                if (skill != null)
                {
                    reward = ConfigHelper.GetCourseReward(cInfo.id, skill.level);
                }
            }
            else
            {
                reward = ConfigHelper.GetCourseReward(cInfo.id, 1);
            }
            return reward;
        }

        public static int CalcShopRefreshPrice(PlayerData player)
        {
            // Both tables are built on first use, and both must exist before the lookups below.
            if (dicRefreshPrice == null || dicRefreshPriceTimes == null)
            {
                InitShopRePrice();
            }
            NeiliInfo ninfo = ConfigMgr.Instance.GetNeiliInfo(player.Profile.NeiliID);
            if (ninfo == null)
            {
                return 0;
            }
            // A level_id missing from the price table, for example 2 to 10, which the table skips,
            // gives 0.
            if (!dicRefreshPrice.ContainsKey(ninfo.level_id))
            {
                return 0;
            }
            // Statistic "33" plus one selects the multiplier. Example: level_id 11 with a stored 3
            // gives 300 * 6 = 1800. A stored 0 gives multiplier 0 and a price of 0, and a stored
            // 10 or more has no entry and also gives 0.
            int refreshTime = player.StatisticProfile.GetStatisticData("33");
            refreshTime++;
            if (!dicRefreshPriceTimes.ContainsKey(refreshTime))
            {
                return 0;
            }
            return dicRefreshPrice[ninfo.level_id] * dicRefreshPriceTimes[refreshTime];
        }
        /// <summary>
        /// 计算天山而门商店刷新价格
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public static int CalcGemShopRefreshPrice(PlayerData player)
        {
            // The price steps with statistic "44": 0 costs 100, 1 to 2 cost 200, 3 to 5 cost 400,
            // 6 to 7 cost 800, 8 costs 1200 and 9 costs 2000. Any other value, including 10 and
            // above or a negative value, gives 0.
            switch (player.StatisticProfile.GetStatisticData("44"))
            {
                case 0:
                    return 100;
                case 1:
                case 2:
                    return 200;
                case 3:
                case 4:
                case 5:
                    return 400;
                case 6:
                case 7:
                    return 800;
                case 8:
                    return 1200;
                case 9:
                    return 2000;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 是否可以习得该武学
        /// </summary>
        /// <param name="player"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public static bool CanSkillLearned(PlayerData player, int gid)
        {
            // Three gates run in order. The floor holding gid must be open (value 1), the player
            // must not already own a skill with that gid, and the tree entry must exist with at
            // least item_num of its item_id in stock.
            bool floorOpen = player.GrowProfile.GetSkillFloor(ConfigHelper.GetSkillFloor(gid)) == 1;
            if (!floorOpen)
            {
                return false;
            }
            Skill sk = player.SkillMgr.GetSkill_gid(gid);
            bool notHas = (sk == null);
            if (!notHas)
            {
                return false;
            }
            SkillTreeInfo sinfo = ConfigHelper.GetSkillTreeInfo(gid);
            if (sinfo == null)
            {
                return false;
            }
            return player.StuffMgr.GetStuffTotalCount(sinfo.item_id) >= sinfo.item_num;
        }

        /// <summary>
        /// SkillFloors keys are floor numbers stored as strings, and the values are cast to int.
        /// Returns the highest floor whose value is 1, or 0 if none is open.
        /// </summary>
        public static int GetCurSkillFloor(PlayerData player)
        {
            int cur = 0;
            int floor = 0;
            int isopen = 0;
            foreach (KeyValuePair<string, object> pair in player.GrowProfile.SkillFloors)
            {
                floor = int.Parse(pair.Key);
                isopen = (int)pair.Value;
                if (isopen == 1 && floor > cur)
                {
                    cur = floor;
                }
            }
            return cur;
        }

        /// <summary>
        /// 技能树是否已经全部打开
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public static bool IsSkTreeAllOpen(PlayerData player)
        {
            // Only a value of exactly 0 counts as closed, so any other value counts as open. An
            // empty SkillFloors gives true.
            int isopen = 0;
            foreach (KeyValuePair<string, object> pair in player.GrowProfile.SkillFloors)
            {
                isopen = (int)pair.Value;
                if (isopen == 0)
                {
                    return false;
                }
            }
            return true;
        }

        public static Dictionary<int, float> GetAFKProduct(PlayerData player)
        {
            Dictionary<int, float> idlemap = new Dictionary<int, float>();
            // Each AFK rate is stored scaled by 10000 and divided back to a float here. Example: a
            // stored AFK_Money of 25000 gives 2.5. The Energy entry reads AFK_DisbandCoin.
            idlemap.Add((int)GlobalConst.StuffId.Money, player.GrowProfile.AFK_Money / 10000f);//10钱
            idlemap.Add((int)GlobalConst.StuffId.Gem, player.GrowProfile.AFK_Gem / 10000f);//1武学值
            idlemap.Add((int)GlobalConst.StuffId.Energy, player.GrowProfile.AFK_DisbandCoin / 10000f);
            idlemap.Add((int)GlobalConst.StuffId.GongfaPoint, player.GrowProfile.AFK_GongfaPoint / 10000f);
            return idlemap;
        }
        /// <summary>
        /// 是否是新手
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public static bool IsNewPlayer(PlayerData player)
        {
            // The player counts as new while the first InitChoice entry is negative, so InitChoice
            // must have at least one element.
            return player.GrowProfile.InitChoice[0] < 0;
        }
        static void InitShopRePrice()
        {
            // Replaces both dictionaries whenever it runs. CalcShopRefreshPrice calls it only
            // while either field is null.
            dicRefreshPrice = new Dictionary<int, int>();
            dicRefreshPrice.Add(1, 100);
            dicRefreshPrice.Add(11, 300);
            dicRefreshPrice.Add(12, 500);
            dicRefreshPrice.Add(13, 750);
            dicRefreshPrice.Add(14, 1000);
            dicRefreshPrice.Add(15, 1500);
            dicRefreshPrice.Add(16, 2500);
            dicRefreshPrice.Add(17, 3500);
            dicRefreshPrice.Add(18, 6500);
            dicRefreshPrice.Add(19, 8500);
            dicRefreshPrice.Add(20, 10500);
            dicRefreshPrice.Add(21, 13500);
            dicRefreshPrice.Add(22, 27000);
            dicRefreshPrice.Add(23, 40500);
            dicRefreshPrice.Add(24, 54000);
            dicRefreshPrice.Add(25, 72000);
            dicRefreshPrice.Add(26, 90000);
            dicRefreshPrice.Add(27, 120000);
            dicRefreshPrice.Add(28, 150000);
            dicRefreshPrice.Add(29, 180000);
            dicRefreshPrice.Add(30, 250000);
            dicRefreshPrice.Add(31, 300000);
            dicRefreshPrice.Add(32, 350000);
            dicRefreshPrice.Add(33, 500000);
            dicRefreshPrice.Add(34, 650000);
            dicRefreshPrice.Add(35, 800000);
            
            dicRefreshPriceTimes = new Dictionary<int, int>();
            dicRefreshPriceTimes.Add(1, 0);
            dicRefreshPriceTimes.Add(2, 1);
            dicRefreshPriceTimes.Add(3, 2);
            dicRefreshPriceTimes.Add(4, 6);
            dicRefreshPriceTimes.Add(5, 10);
            dicRefreshPriceTimes.Add(6, 16);
            dicRefreshPriceTimes.Add(7, 20);
            dicRefreshPriceTimes.Add(8, 40);
            dicRefreshPriceTimes.Add(9, 60);
            dicRefreshPriceTimes.Add(10, 100);
        }
        /// <summary>
        /// 将配置的奖励内容转成序列话方便与Action传参数
        /// （格式写死，拆封序列 B&N&E|id1,id2,id3|num1,num2,num3|type1,type2,type3,type2&id1,id2|num1|type3）
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static Swift.Lib.Dbase GetNoticeRewardLst(Swift.Lib.Dbase db)
        {
            // Splits each of the three reward columns on '&' into an int list and stores them
            // under rT, rR and rC. The lists are not checked against each other, so an entry's
            // type, id and count pair up by index only when the config keeps the columns aligned.
            List<int> lstType = ConfigHelper.SplitToIntList(db.QueryString("reward_type"), '&');
            List<int> lstId = ConfigHelper.SplitToIntList(db.QueryString("reward_result_id"), '&');
            List<int> lstCnt = ConfigHelper.SplitToIntList(db.QueryString("reward_count"), '&');
            Dbase dbRes = new Dbase();
            dbRes.Add("rT", lstType);
            dbRes.Add("rR", lstId);
            dbRes.Add("rC", lstCnt);
            return dbRes;
        }
        public static int GetLastConqueringSection(PlayerData player)
        {
            //获取当前章节的区域
            List<MapSectionInfo> chapterlst = ConfigHelper.GetSectionListByChapter(player.Profile.Chapter);
            // Over the sections of the current chapter, secMax tracks the highest id that is
            // Active and whose require is met by NeiliID, and sec the highest Inactive id. The
            // Active result wins, the Inactive one is the fallback, and -1 means neither exists.
            // Example: 101 Active with require met, plus 102 and 103 Inactive, gives 101.
            int secMax = -1;
            int sec = -1;
            foreach (MapSectionInfo info in chapterlst)
            {
                //已解锁 未打开
                if (player.Profile.Sections.QueryInt(info.id.ToString()) == (int)GlobalConst.MapSectionState.Active && player.Profile.NeiliID >= info.require)
                {
                    secMax =  System.Math.Max(secMax, info.id);
                }
                //未解锁
                if (player.Profile.Sections.QueryInt(info.id.ToString()) == (int)GlobalConst.MapSectionState.Inactive)
                {
                    sec =  System.Math.Max(sec, info.id);
                }
            }
            //获取当前正在探索的章节 
            return secMax == -1 ? sec : secMax;
        }
        public static StageInfo GetNextStageInfoInCell(PlayerData player, int cid)
        {
            // The cell's stored value is a stage level, and 0 returns null. Otherwise the stage
            // after it in the cell's configured list is returned, so lvl must appear in that list
            // and must not be its last entry.
            List<int> list = ConfigHelper.GetCellLevels(cid);
            int lvl = player.Profile.Cells.QueryInt(cid.ToString());
            if (lvl == 0)
            {
                //没开
                return null;
            }
            int nextlvl = list[list.IndexOf(lvl) + 1];
            return ConfigMgr.Instance.GetStageInfo(nextlvl);
        }
        public static bool IsAFKBonus(int bonusType)
        {
            // True for exactly four stuff types: CoinSlot, GemSlot, HomeCoinSlot and
            // GongfaPointSlot.
            if (bonusType == (int)GlobalConst.StuffType.CoinSlot || bonusType == (int)GlobalConst.StuffType.GemSlot
                || bonusType == (int)GlobalConst.StuffType.HomeCoinSlot
                || bonusType == (int)GlobalConst.StuffType.GongfaPointSlot)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取区块中探索某个区域的进度
        /// </summary>
        /// <param name="player"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static float GetPlayerSectionProgress(PlayerData player, int sid)
        {
            // Returns the fraction of the section's cells whose stored value is 0, using float
            // division. A section without cells returns -1 before any division. Example: 4 cells
            // with 3 stored as 0 gives 0.75.
            List<MapGridInfo> lst = ConfigHelper.GetCellsListBySectID(sid);
            if (lst.Count == 0)
            {
                return -1;
            }
            float cTotal = lst.Count;
            float cDown = 0;
            foreach (MapGridInfo info in lst)
            {
                if (player.Profile.Cells.QueryInt(info.id.ToString()) == 0)
                {
                    cDown++;
                }
            }
            return (cDown / cTotal);
        }

        public static float GetPlayerChapterProgress(PlayerData player, int chapterID = 1)
        {
            // Adds up across the chapter's sections. Section state 0 counts all of its cells,
            // state 1 counts none, and any other state counts only its cells stored as 0. Example:
            // 5 cells at state 0, 5 at state 1, and 4 at another state with 2 zeros give 7 / 14 =
            // 0.5. A chapter without cells gives 0f / 0f, which is NaN.
            List<MapSectionInfo> secLst =  ConfigHelper.GetSectionListByChapter(chapterID);
            float cTotal = 0;
            float cDown = 0;
            foreach (MapSectionInfo secinfo in secLst)
            {
                List<MapGridInfo> cLst = ConfigHelper.GetCellsListBySectID(secinfo.id);
                cTotal += cLst.Count;
                int secStatus = player.Profile.Sections.QueryInt(secinfo.id.ToString());
                if (secStatus == 0)
                {
                    cDown += cLst.Count;
                    continue;
                }
                else if (secStatus == 1)
                {
                    continue;
                }
                else
                {
                    foreach (MapGridInfo info in cLst)
                    {
                        if (player.Profile.Cells.QueryInt(info.id.ToString()) == 0)
                        {
                            cDown++;
                        }
                    }
                }
            }
            return (cDown / cTotal);
        }
        public static int GetLastConqueringMainGrid(PlayerData player, int sid)
        {
            List<MapGridInfo> lst = ConfigHelper.GetCellsListBySectID(sid);
            // Among category 1 cells, the result is the smallest id whose stored value is positive
            // or whose initial is 2. int.MaxValue means none matched, and callers must test for
            // it.
            int id = int.MaxValue;

            foreach (MapGridInfo info in lst)
            {
                if (info.category != 1)
                    continue;
                if (player.Profile.Cells.QueryInt(info.id.ToString()) > 0 || info.initial == 2)
                {
                    id = Math.Min(id, info.id);
                }
            }
            return id;
        }
        /// <summary>
        /// 获取区域状态（e.g. 已完成 正在进行 未解锁）
        /// </summary>
        /// <param name="player"></param>
        /// <param name="chapterID">类似第一章</param>
        public static Dictionary<int, int> GetSectionStateDic(PlayerData player, int chapterID)
        {
            // Converts each section's stored MapSectionState into a CellState: Inactive to
            // Inactive, Complete to Conquered and Active to Conquering. Other values are left out,
            // and the ContainsKey guards keep the first entry for a repeated id.
            Dictionary<int, int> lst = new Dictionary<int, int>();
            
            List<MapSectionInfo> secLst = ConfigHelper.GetSectionListByChapter(chapterID);
            foreach (MapSectionInfo secinfo in secLst)
            {
                int sid = secinfo.id;
                switch (player.Profile.Sections.QueryInt(secinfo.id.ToString()))
                {
                    case (int)GlobalConst.MapSectionState.Inactive:
                        if (!lst.ContainsKey(sid))
                        {
                            lst.Add(sid, (int)GlobalConst.CellState.Inactive);
                        }
                        break;
                    case (int)GlobalConst.MapSectionState.Complete:
                        if (!lst.ContainsKey(sid))
                        {
                            lst.Add(sid, (int)GlobalConst.CellState.Conquered);
                        }
                        break;
                    case (int)GlobalConst.MapSectionState.Active:
                        if (!lst.ContainsKey(sid))
                        {
                            lst.Add(sid, (int)GlobalConst.CellState.Conquering);
                        }
                        break;
                    default:
                        break;
                }
            }

            return lst;
        }
        /// <summary>
        /// 获取所有区块状态
        /// </summary>
        /// <param name="player"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static Dictionary<int, int> GetGridStateDic(PlayerData player, int sid)
        {
            // Every cell starts at 0 unless an earlier cell has already spread a state to it. An
            // initially on cell with a positive level becomes Conquered and spreads Conquering. A
            // cell at level 0 becomes Passed and spreads Conquered. Each cell's own assignment
            // overwrites anything spread to it earlier in the loop.
            Dictionary<int, int> lst = new Dictionary<int, int>();
            List<int> haschange = new List<int>();
            List<MapGridInfo> cLst = ConfigHelper.GetCellsListBySectID(sid);
            foreach (MapGridInfo info in cLst)
            {
                int level = player.Profile.Cells.QueryInt(info.id.ToString());
                int gid = info.id;
                if (!lst.ContainsKey(gid))
                {
                    lst.Add(gid, 0);
                }
                if (info.initial == (int)GlobalConst.OnOffState.On && level > 0)
                {
                    lst[gid] = (int)GlobalConst.CellState.Conquered;
                    ChangeGridState(gid, (int)GlobalConst.CellState.Conquering, lst);
                    continue;
                }
                else if (level == 0)
                {
                    lst[gid] = (int)GlobalConst.CellState.Passed;
                    ChangeGridState(gid, (int)GlobalConst.CellState.Conquered, lst);
                }
            }
            return lst;
        }

        /// <summary>
        /// Walks the unlock graph from id, raising each reached cell to at least state without ever
        /// lowering it. It recurses with state - 1, so the effect fades by one per hop. Example:
        /// starting at 3, direct unlocks get 3, their unlocks 2 and the next hop 1. Recursion depth
        /// is bounded by the starting value.
        /// </summary>
        static void ChangeGridState(int id, int state, Dictionary<int, int> dic)
        {
            if (state <= 0)
            {
                return;
            }
            List<int> glst = ConfigHelper.GetUnlockGridCells(id);
            foreach (int i in glst)
            {
                if (!dic.ContainsKey(i))
                {
                    dic.Add(i, state);
                }
                else
                {
                    if (dic[i] < state)
                    {
                        dic[i] = state;
                    }
                }
                ChangeGridState(i, state - 1, dic);
            }
        }

        public static bool CheckCellPassed(PlayerData player, int cid)
        {
            // An unknown cell id gives false.
            MapGridInfo info = ConfigMgr.Instance.GetMapGridInfo(cid);
            if (info == null)
            {
                return false;
            }
            int sid = info.section_id;
            // True only when the cell's section is not Complete and the cell's stored value is 0,
            // so every cell in a Complete section reports false.
            if (player.Profile.Sections.QueryInt(sid.ToString()) != (int)GlobalConst.MapSectionState.Complete && player.Profile.Cells.QueryInt(cid.ToString()) == 0)
            {
                return true;
            }
            return false;
        }

        public static List<Stuff> GetPlayerStuff(PlayerData player,int type,int subType,bool getUsed=false)
        {
            // Type and sub_type must match exactly, and Used must equal getUsed. The default
            // returns only unused items and getUsed true returns only used ones, never both
            // together.
            List<Stuff> stfs = new List<Stuff>();
            foreach (Stuff item in player.StuffMgr.Values)
            {
                if (item.stInfo.type!=type)
                {
                    continue;
                }
                if (item.stInfo.sub_type!=subType)
                {
                    continue;
                }
                if (item.Used!=getUsed)
                {
                    continue;
                }
                stfs.Add(item);
            }
            return stfs;
        }
        public static List<int> GetComposeGroupInStuffs(List<Stuff> stuffLst)
        {
            // Collects the distinct compose groups of the given items, skipping items without an
            // ItemComposeInfo. The result follows the HashSet's enumeration order.
            HashSet<int> gpset = new HashSet<int>();
            List<int> res = new List<int>();

            ItemComposeInfo info;
            foreach (var item in stuffLst)
            {
                info = ConfigMgr.Instance.GetItemComposeInfo(item.id);
                if (info == null)
                {
                    continue;
                }
                if (!gpset.Contains(info.group))
                {
                    gpset.Add(info.group);
                }
            }
            foreach (var item in gpset)
            {
                res.Add(item);
            }
            return res;
        }
        public static bool CheckCanCompose(PlayerData player, List<int> lstType, int itemType, bool includeUsed = false)
        {
            // For each sub type, finds the compose groups present among the player's unused items
            // of itemType. It then returns true as soon as any member of those groups yields a
            // reward (reward_item not 0) and is held in cost_num quantity. The group search uses
            // unused items only, while the count respects includeUsed.
            foreach (var sts in lstType)
            {
                List<Stuff> lstsf = GetPlayerStuff(player, itemType, sts);
                List<int> gps = GetComposeGroupInStuffs(lstsf);
                foreach (var gp in gps)
                {
                    List<int> stufflst = ConfigHelper.GetComposeGroup(gp);
                    foreach (int st in stufflst)
                    {
                        ItemComposeInfo info = ConfigMgr.Instance.GetItemComposeInfo(st);
                        if (info == null)
                        {
                            // A group member without compose config throws here, whereas
                            // GetComposeGroupInStuffs skips such items.
                            throw new Exception("组id配置错误！");
                        }
                        if (info.reward_item == 0)
                        {
                            continue;
                        }
                        if (bnCommonHelper.GetStuffCount(player, st, includeUsed) >= info.cost_num)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        public static bool CheckStuffCanCompose(PlayerData player, string token)
        {
            Stuff st = player.StuffMgr.GetStuff(token);
            if (st == null)
            {
                return false;
            }
            if (st.stInfo.compose == 0)
            {
                return false;
            }
            ItemComposeInfo info = ConfigMgr.Instance.GetItemComposeInfo(st.id);
            if (info == null)
            {
                return false;
            }
            if (info.reward_item == 0)
            {
                return false;
            }
            // Counts entries rather than quantities: each Stuff with the same id adds 1, whatever
            // its Count or Used flag. Example: two stacks of 5 give c = 2.
            int c = 0;
            foreach (Stuff compst in player.StuffMgr.Values)
            {
                if (compst.id == st.id)
                {
                    c++;
                }
            }
            if (c >= info.cost_num)
            {
                return true;
            }
            return false;
        }

        public static long GetNeiliReachTime(PlayerData player, int neiliID)
        {
            // Returns -1 for an unknown current or target id, and 0 when the target is not above
            // the current id.
            NeiliInfo currInfo = ConfigMgr.Instance.GetNeiliInfo(player.Profile.NeiliID);
            NeiliInfo destInfo = ConfigMgr.Instance.GetNeiliInfo(neiliID);
            if (currInfo == null || destInfo == null)
            {
                return -1;
            }
            if (currInfo.id >= destInfo.id)
            {
                return 0;
            }
            int totalExp = 0;
            // Adds the rest of the current level (its exp minus NeiliExp) to the full exp of each
            // level up to neiliID - 1. The ids must be consecutive and every intermediate
            // GetNeiliInfo(i) must exist.
            for (int i = currInfo.id; i < neiliID; i++)
            {
                if (currInfo.id == i)
                {
                    totalExp += (currInfo.exp - player.Profile.NeiliExp);
                    
                }else
                {
                    totalExp += ConfigMgr.Instance.GetNeiliInfo(i).exp;
                }
            }
            // The exp gained per cycle is the base exp_cycle plus NeiliSpeedAdd. The integer
            // division truncates, so 250 exp at 100 per cycle gives 2 cycles before scaling by
            // NeiLiCycle.
            long totalCycle = totalExp / (currInfo.exp_cycle + player.Profile.NeiliSpeedAdd);
            totalCycle *= GlobalConst.NeiLiCycle;
            return totalCycle;
        }

        /// <summary>
        /// 玩家出战英雄的战斗数据，键名同 BattleHeroData 的字段名（PVP 时交给 PVPBattleMgr）
        /// </summary>
        public static Dbase GetBattleDbase(PlayerData player)
        {
            // Fills a fresh BattleHeroData for the hero from GetHero through LoadHeroProper.
            // Reflection then copies every public int field into the Dbase under its field name,
            // and fields of other types are left out.
            Hero h = player.HeroMgr.GetHero();
            BattleHeroData hero = new BattleHeroData(h.id);
            hero.LoadHeroProper(player, h);
            Dbase db = new Dbase();
            foreach (var f in typeof(BattleHeroData).GetFields())
            {
                if (f.FieldType == typeof(int))
                {
                    db.Add(f.Name, f.GetValue(hero));
                }
            }
            return db;
        }
    }
}
