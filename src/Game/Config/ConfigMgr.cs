/*
 * Loads game configuration tables from CSV resources into dictionaries keyed by int, plus one
 * language table keyed by string, and serves them whole through the Get…Infos methods or one row
 * at a time through CsvHelper.GetCfg. Init must run before the tables hold data: it loads the
 * language dictionary, reads every table, runs some of them through LanguageMgr.InitText, and
 * calls BuildCfg last. BuildCfg reads the stage and shop tables and builds lookup indexes for
 * stage chains and shop pages, which the stage and shop query methods then read. The notice table
 * is not part of Init and is loaded or reloaded only through UpdateNoticeInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Config
{
    public class ConfigMgr
    {
        /// <summary>
        /// Starts null and no code in this class assigns it, so reading ConfigMgr.Instance before
        /// something else sets it gives null.
        /// </summary>
        public static ConfigMgr Instance = null;

        /// <summary>
        /// Every table field below stays null until Init assigns it, except noticeInfos, which only
        /// UpdateNoticeInfo fills.
        /// </summary>
        private Dictionary<int, FightInfo> fightInfos;

        private Dictionary<int, SkillInfo> skillInfos;
        private Dictionary<int, BuffInfo> buffInfos;
        private Dictionary<int, BuffEffectInfo> buffEffectInfos;

        private Dictionary<int, SkillComboInfo> skillComboInfos;

        private Dictionary<int, NpcInfo> npcInfos;

        private Dictionary<int, HeroInfo> heroInfos;
        private Dictionary<int, RankInfo> rankInfos;
        private Dictionary<int, TaskInfo> taskInfos;
        private Dictionary<int, TaskActivityInfo> taskActivityInfos;
        private Dictionary<int, HeroGradeInfo> heroGradeInfos;

        private Dictionary<int, ItemInfo> itemInfos;
        private Dictionary<int, LootInfo> lootInfos;
        private Dictionary<int, StageInfo> stageInfos;

        private Dictionary<int, LotteryInfo> lotteryInfos;
        private Dictionary<int, LotteryCustomInfo> lotteryCusInfos;
        private Dictionary<int, LotteryRewardsInfo> lotteryRwdInfos;

        /// <summary>
        /// These fields are capitalised unlike the others, and their getters use the same names, so
        /// a search for a table should match either case.
        /// </summary>
        private Dictionary<int, EquipPropInfo> EquipPropInfos;
        private Dictionary<int, EquipEnhanceInfo> EquipEnhanceInfos;
        private Dictionary<int, EquipSlotEnhanceInfo> EquipSlotEnhanceInfos;

        private Dictionary<int, SectGradeInfo> SectGradeInfos;
        private Dictionary<int, ShopInfo> ShopInfos;
        private Dictionary<int, RewardInfo> RewardInfos;

        private Dictionary<int, ReportInfo> ReportInfos;
        private Dictionary<int, LootTypeInfo> LootTypeInfos;

        private Dictionary<int, TrialInfo> trialInfos;

        private Dictionary<int, SignInfo> signInfos;

        private Dictionary<int, CourseInfo> courseInfos;
        private Dictionary<int, CondInfo> condInfos;
        private Dictionary<int, CondTypeInfo> condTypeInfos;
        private Dictionary<int, NeiliInfo> neiliInfos;
        private Dictionary<int, PhaseInfo> phaseInfos;
        private Dictionary<int, AgeTitleInfo> ageTitleInfos;
        private Dictionary<int, ExpectInfo> expectInfos;

        private Dictionary<int, GongfaInfo> gongfaInfos;
        private Dictionary<int, GongfaEffectInfo> gongfaEffectInfos;
        private Dictionary<int, GongfaKeyPInfo> gongfaKeyPInfos;

        private Dictionary<int, RedPointInfo> redPointInfos;
        private Dictionary<int, GuideInfo> guideInfos;
        private Dictionary<int, CourseRewardInfo> courseRewardInfos;

        private Dictionary<int, SkillTreeInfo> skillTreeInfos;
        private Dictionary<int, SkillTreeFloorInfo> skillTreeFloorInfos;
        private Dictionary<int, ItemRouteInfo> itemRouteInfos;
        private Dictionary<int, RouteTypeInfo> routeTypeInfos;
        /// <summary>
        /// Not read by Init; null until the first UpdateNoticeInfo call.
        /// </summary>
        private Dictionary<int, NoticeInfo> noticeInfos;

        /// <summary>
        /// The only table keyed by string; it comes from LanguageMgr.InitLanguageDic rather than
        /// from CsvHelper.ReadIntCsv.
        /// </summary>
        private Dictionary<string, LanguageInfo> languageInfos;

        private Dictionary<int, MapChapterInfo> mapChapterInfos;
        private Dictionary<int, MapSectionInfo> mapSectionInfos;

        private Dictionary<int, MapGridInfo> mapGridInfos;

        private Dictionary<int, ItemComposeInfo> itemComposeInfos;

        private Dictionary<int, LampInfo> lampInfos;

        private Dictionary<int, SystemUnlockInfo> systemUnlockInfos;

        /// <summary>
        /// tentInfos has only a single-key getter and tentUpgradeInfos only a whole-table getter,
        /// so code needing the other form has to go through the one that exists.
        /// </summary>
        private Dictionary<int, TentInfo> tentInfos;
        private Dictionary<int, TentUpgradeInfo> tentUpgradeInfos;

        /// <summary>
        /// Does no loading; every table is null until Init is called.
        /// </summary>
        public ConfigMgr()
        {
        }

        /// <summary>
        /// Each of these getters returns the stored dictionary itself, not a copy, so a caller that
        /// adds or removes entries changes what every later lookup and BuildCfg see.
        /// </summary>
        public Dictionary<int, FightInfo> GetFightInfos()
        {
            return this.fightInfos;
        }
        public Dictionary<int, SkillInfo> GetSkillInfos()
        {
            return this.skillInfos;
        }
        public Dictionary<int, BuffInfo> GetBuffInfos()
        {
            return this.buffInfos;
        }
        public Dictionary<int, BuffEffectInfo> GetBuffEffectInfos()
        {
            return this.buffEffectInfos;
        }
         public Dictionary<int, SkillComboInfo> GetSkillComboInfos()
        {
            return this.skillComboInfos;
        }
         public Dictionary<int, NpcInfo> GetNpcInfos()
        {
            return this.npcInfos;
        }
        public Dictionary<int, HeroInfo> GetHeroInfos()
        {
            return this.heroInfos;
        }
        public Dictionary<int, RankInfo> GetRankInfos()
        {
            return this.rankInfos;
        }
        public Dictionary<int, TaskInfo> GetTaskInfos()
        {
            return this.taskInfos;
        }
        public Dictionary<int, TaskActivityInfo> GetTaskActivityInfos()
        {
            return this.taskActivityInfos;
        }
        public Dictionary<int, HeroGradeInfo> GetHeroGradeInfos()
        {
            return this.heroGradeInfos;
        }
        public Dictionary<int, ItemInfo> GetItemInfos()
        {
            return this.itemInfos;
        }
        public Dictionary<int, LootInfo> GetLootInfos()
        {
            return this.lootInfos;
        }
        public Dictionary<int, StageInfo> GetStageInfos()
        {
            return this.stageInfos;
        }
        public Dictionary<int, LotteryInfo> GetLotteryInfos()
        {
            return this.lotteryInfos;
        }
        public Dictionary<int, LotteryCustomInfo> GetLotteryCusInfos()
        {
            return this.lotteryCusInfos;
        }
        public Dictionary<int, LotteryRewardsInfo> GetLotteryRwdInfos()
        {
            return this.lotteryRwdInfos;
        }
        /// <summary>
        /// Returns the field under its capitalised name; note that EquipSlotEnhanceInfos below has
        /// this whole-table getter but no single-key getter.
        /// </summary>
        public Dictionary<int, EquipPropInfo> GetEquipPropInfos()
        {
            return this.EquipPropInfos;
        }
        public Dictionary<int, EquipEnhanceInfo> GetEquipEnhanceInfos()
        {
            return this.EquipEnhanceInfos;
        }
        public Dictionary<int, EquipSlotEnhanceInfo> GetEquipSlotEnhanceInfos()
        {
            return this.EquipSlotEnhanceInfos;
        }
        public Dictionary<int, SectGradeInfo> GetSectGradeInfos()
        {
            return this.SectGradeInfos;
        }
        public Dictionary<int, ShopInfo> GetShopInfos()
        {
            return this.ShopInfos;
        }
        public Dictionary<int, RewardInfo> GetRewardInfos()
        {
            return this.RewardInfos;
        }
        public Dictionary<int, ReportInfo> GetReportInfos()
        {
            return this.ReportInfos;
        }
        public Dictionary<int, LootTypeInfo> GetLootTypeInfos()
        {
            return this.LootTypeInfos;
        }
        public Dictionary<int, TrialInfo> GetTrialInfos()
        {
            return this.trialInfos;
        }
        public Dictionary<int, SignInfo> GetSignInfos()
        {
            return this.signInfos;
        }
        public Dictionary<int, CourseInfo> GetCourseInfos()
        {
            return this.courseInfos;
        }
        public Dictionary<int, CondInfo> GetCondInfos()
        {
            return this.condInfos;
        }
        public Dictionary<int, CondTypeInfo> GetCondTypeInfos()
        {
            return this.condTypeInfos;
        }
        public Dictionary<int, NeiliInfo> GetNeiliInfos()
        {
            return this.neiliInfos;
        }
        public Dictionary<int, PhaseInfo> GetPhaseInfos()
        {
            return this.phaseInfos;
        }
        public Dictionary<int, AgeTitleInfo> GetAgeTitleInfos()
        {
            return this.ageTitleInfos;
        }
        public Dictionary<int, ExpectInfo> GetExpectInfos()
        {
            return this.expectInfos;
        }
        public Dictionary<int, GongfaInfo> GetGongfaInfos()
        {
            return this.gongfaInfos;
        }
        public Dictionary<int, GongfaEffectInfo> GetGongfaEffectInfos()
        {
            return this.gongfaEffectInfos;
        }
        public Dictionary<int, GongfaKeyPInfo> GetGongfaKeyPInfos()
        {
            return this.gongfaKeyPInfos;
        }
        public Dictionary<int, RedPointInfo> GetRedPointInfos()
        {
            return this.redPointInfos;
        }
        public Dictionary<int, GuideInfo> GetGuideInfos()
        {
            return this.guideInfos;
        }
        public Dictionary<int, CourseRewardInfo> GetCourseRewardInfos()
        {
            return this.courseRewardInfos;
        }
        public Dictionary<int, SkillTreeInfo> GetSkillTreeInfos()
        {
            return this.skillTreeInfos;
        }
        public Dictionary<int, SkillTreeFloorInfo> GetSkillTreeFloorInfos()
        {
            return this.skillTreeFloorInfos;
        }
        public Dictionary<int, ItemRouteInfo> GetItemRouteInfos()
        {
            return this.itemRouteInfos;
        }
        public Dictionary<int, RouteTypeInfo> GetRouteTypeInfos()
        {
            return this.routeTypeInfos;
        }
        /// <summary>
        /// Returns null before UpdateNoticeInfo has run. After a reload this returns the new
        /// dictionary, while a reference taken earlier points to the old one, which
        /// UpdateNoticeInfo has cleared and is now empty.
        /// </summary>
        public Dictionary<int, NoticeInfo> GetNoticeInfos()
        {
            return this.noticeInfos;
        }
        public Dictionary<string, LanguageInfo> GetLanguageInfos()
        {
            return this.languageInfos;
        }
        public Dictionary<int, MapChapterInfo> GetMapChapterInfos()
        {
            return this.mapChapterInfos;
        }
        public Dictionary<int, MapSectionInfo> GetMapSectionInfos()
        {
            return this.mapSectionInfos;
        }
        public Dictionary<int, MapGridInfo> GetMapGridInfos()
        {
            return this.mapGridInfos;
        }
        public Dictionary<int, ItemComposeInfo> GetItemComposeInfos()
        {
            return this.itemComposeInfos;
        }
        public Dictionary<int, LampInfo> GetLampInfos()
        {
            return this.lampInfos;
        }
        public Dictionary<int, SystemUnlockInfo> GetSystemUnlockInfos()
        {
            return this.systemUnlockInfos;
        }

        /// <summary>
        /// Every single-key getter passes the key and the stored table to CsvHelper.GetCfg, so what
        /// comes back for a missing key or a table that is still null is decided there, not here.
        /// </summary>
        public FightInfo GetFightInfo(int key)
        {
            return CsvHelper.GetCfg<FightInfo>(key, this.fightInfos);
        }

        public SkillInfo GetSkillInfo(int key)
        {
            return CsvHelper.GetCfg<SkillInfo>(key, this.skillInfos);
        }

        public BuffInfo GetBuffInfo(int key)
        {
            return CsvHelper.GetCfg<BuffInfo>(key, this.buffInfos);
        }

        public BuffEffectInfo GetBuffEffectInfo(int key)
        {
            return CsvHelper.GetCfg<BuffEffectInfo>(key, this.buffEffectInfos);
        }

        public SkillComboInfo GetSkillComboInfo(int key)
        {
            return CsvHelper.GetCfg<SkillComboInfo>(key, this.skillComboInfos);
        }

        public NpcInfo GetNpcInfo(int key)
        {
            return CsvHelper.GetCfg<NpcInfo>(key, this.npcInfos);
        }

        public HeroInfo GetHeroInfo(int key)
        {
            return CsvHelper.GetCfg<HeroInfo>(key, this.heroInfos);
        }

        public RankInfo GetRankInfo(int key)
        {
            return CsvHelper.GetCfg<RankInfo>(key, this.rankInfos);
        }

        public TaskInfo GetTaskInfo(int key)
        {
            return CsvHelper.GetCfg<TaskInfo>(key, this.taskInfos);
        }

        public TaskActivityInfo GetTaskActivityInfo(int key)
        {
            return CsvHelper.GetCfg<TaskActivityInfo>(key, this.taskActivityInfos);
        }

        public HeroGradeInfo GetHeroGradeInfo(int key)
        {
            return CsvHelper.GetCfg<HeroGradeInfo>(key, this.heroGradeInfos);
        }

        public ItemInfo GetItemInfo(int key)
        {
            return CsvHelper.GetCfg<ItemInfo>(key, this.itemInfos);
        }

        public LootInfo GetLootInfo(int key)
        {
            return CsvHelper.GetCfg<LootInfo>(key, this.lootInfos);
        }

        public StageInfo GetStageInfo(int key)
        {
            return CsvHelper.GetCfg<StageInfo>(key, this.stageInfos);
        }

        public LotteryInfo GetLotteryInfo(int key)
        {
            return CsvHelper.GetCfg<LotteryInfo>(key, this.lotteryInfos);
        }

        public LotteryCustomInfo GetLotteryCusInfo(int key)
        {
            return CsvHelper.GetCfg<LotteryCustomInfo>(key, this.lotteryCusInfos);
        }

        public LotteryRewardsInfo GetLotteryRwdInfo(int key)
        {
            return CsvHelper.GetCfg<LotteryRewardsInfo>(key, this.lotteryRwdInfos);
        }

        public EquipPropInfo GetEquipPropInfo(int key)
        {
            return CsvHelper.GetCfg<EquipPropInfo>(key, this.EquipPropInfos);
        }

        public EquipEnhanceInfo GetEquipEnhanceInfo(int key)
        {
            return CsvHelper.GetCfg<EquipEnhanceInfo>(key, this.EquipEnhanceInfos);
        }

        public SectGradeInfo GetSectGradeInfo(int key)
        {
            return CsvHelper.GetCfg<SectGradeInfo>(key, this.SectGradeInfos);
        }

        public ShopInfo GetShopInfo(int key)
        {
            return CsvHelper.GetCfg<ShopInfo>(key, this.ShopInfos);
        }

        public RewardInfo GetRewardInfo(int key)
        {
            return CsvHelper.GetCfg<RewardInfo>(key, this.RewardInfos);
        }

        public ReportInfo GetReportInfo(int key)
        {
            return CsvHelper.GetCfg<ReportInfo>(key, this.ReportInfos);
        }

        public LootTypeInfo GetLootTypeInfo(int key)
        {
            return CsvHelper.GetCfg<LootTypeInfo>(key, this.LootTypeInfos);
        }

        public TrialInfo GetTrialInfo(int key)
        {
            return CsvHelper.GetCfg<TrialInfo>(key, this.trialInfos);
        }

        public SignInfo GetSignInfo(int key)
        {
            return CsvHelper.GetCfg<SignInfo>(key, this.signInfos);
        }

        public CourseInfo GetCourseInfo(int key)
        {
            return CsvHelper.GetCfg<CourseInfo>(key, this.courseInfos);
        }

        public CondInfo GetCondInfo(int key)
        {
            return CsvHelper.GetCfg<CondInfo>(key, this.condInfos);
        }

        public CondTypeInfo GetCondTypeInfo(int key)
        {
            return CsvHelper.GetCfg<CondTypeInfo>(key, this.condTypeInfos);
        }

        public NeiliInfo GetNeiliInfo(int key)
        {
            return CsvHelper.GetCfg<NeiliInfo>(key, this.neiliInfos);
        }

        public PhaseInfo GetPhaseInfo(int key)
        {
            return CsvHelper.GetCfg<PhaseInfo>(key, this.phaseInfos);
        }

        public AgeTitleInfo GetAgeTitleInfo(int key)
        {
            return CsvHelper.GetCfg<AgeTitleInfo>(key, this.ageTitleInfos);
        }

        public ExpectInfo GetExpectInfo(int key)
        {
            return CsvHelper.GetCfg<ExpectInfo>(key, this.expectInfos);
        }

        public GongfaInfo GetGongfaInfo(int key)
        {
            return CsvHelper.GetCfg<GongfaInfo>(key, this.gongfaInfos);
        }

        public GongfaEffectInfo GetGongfaEffectInfo(int key)
        {
            return CsvHelper.GetCfg<GongfaEffectInfo>(key, this.gongfaEffectInfos);
        }

        public GongfaKeyPInfo GetGongfaKeyPInfo(int key)
        {
            return CsvHelper.GetCfg<GongfaKeyPInfo>(key, this.gongfaKeyPInfos);
        }

        public RedPointInfo GetRedPointInfo(int key)
        {
            return CsvHelper.GetCfg<RedPointInfo>(key, this.redPointInfos);
        }

        public GuideInfo GetGuideInfo(int key)
        {
            return CsvHelper.GetCfg<GuideInfo>(key, this.guideInfos);
        }
        public CourseRewardInfo GetCourseRewardInfo(int key)
        {
            return CsvHelper.GetCfg<CourseRewardInfo>(key, this.courseRewardInfos);
        }
        public SkillTreeInfo GetSkillTreeInfo(int key)
        {
            return CsvHelper.GetCfg<SkillTreeInfo>(key, this.skillTreeInfos);
        }
        public SkillTreeFloorInfo GetSkillTreeFloorInfo(int key)
        {
            return CsvHelper.GetCfg<SkillTreeFloorInfo>(key, this.skillTreeFloorInfos);
        }
        public ItemRouteInfo GetItemRouteInfo(int key)
        {
            return CsvHelper.GetCfg<ItemRouteInfo>(key, this.itemRouteInfos);
        }
        public RouteTypeInfo GetRouteTypeInfo(int key)
        {
            return CsvHelper.GetCfg<RouteTypeInfo>(key, this.routeTypeInfos);
        }
        public NoticeInfo GetNoticeInfo(int key)
        {
            return CsvHelper.GetCfg<NoticeInfo>(key, this.noticeInfos);
        }
        /// <summary>
        /// Unlike the int-keyed getters, this one checks its table for null itself and returns null
        /// before calling GetCfg.
        /// </summary>
        public LanguageInfo GetLanguageInfo(string key)
        {
            // 多语言表未读入（读它出错时）也要能给出默认文字，错误信息才带得出表名
            if (languageInfos == null)
                return null;
            // Once the table exists the string key goes to the same generic GetCfg lookup used by
            // the int tables.
            return CsvHelper.GetCfg<LanguageInfo>(key, this.languageInfos);
        }
        public MapChapterInfo GetMapChapterInfo(int key)
        {
            return CsvHelper.GetCfg<MapChapterInfo>(key, this.mapChapterInfos);
        }

        public MapSectionInfo GetMapSectionInfo(int key)
        {
            return CsvHelper.GetCfg<MapSectionInfo>(key, this.mapSectionInfos);
        }

        public MapGridInfo GetMapGridInfo(int key)
        {
            return CsvHelper.GetCfg<MapGridInfo>(key, this.mapGridInfos);
        }

        public ItemComposeInfo GetItemComposeInfo(int key)
        {
            return CsvHelper.GetCfg<ItemComposeInfo>(key, this.itemComposeInfos);
        }

        public LampInfo GetLampInfo(int key)
        {
            return CsvHelper.GetCfg<LampInfo>(key, this.lampInfos);
        }

        public SystemUnlockInfo GetSystemUnlockInfo(int key)
        {
            return CsvHelper.GetCfg<SystemUnlockInfo>(key, this.systemUnlockInfos);
        }

        /// <summary>
        /// Whole-table access only; there is no single-row getter for tent upgrades.
        /// </summary>
        public Dictionary<int, TentUpgradeInfo> GetTentUpgradeInfos()
        {
            return this.tentUpgradeInfos;
        }

        /// <summary>
        /// Single-row access only; there is no whole-table getter for tents.
        /// </summary>
        public TentInfo GetTentInfo(int key)
        {
            return CsvHelper.GetCfg<TentInfo>(key, this.tentInfos);
        }

        /// <summary>
        /// The order inside is fixed: language dictionary first, raw CSV reads next, then the text
        /// passes, then BuildCfg, which needs the stage and shop tables already loaded.
        /// </summary>
        public void Init()
        {
            // Runs before any of the InitText passes further down, and stores the result so
            // GetLanguageInfo can serve it.
            languageInfos = LanguageMgr.Instance.InitLanguageDic();

            // Paths are resource names; most tables sit under the SCShare folder, and the file
            // name does not always match the field name.
            fightInfos = CsvHelper.ReadIntCsv<FightInfo>("SCShare/fight");
            skillInfos = CsvHelper.ReadIntCsv<SkillInfo>("SCShare/skill");
            skillComboInfos = CsvHelper.ReadIntCsv<SkillComboInfo>("SCShare/skill_combo");
            npcInfos = CsvHelper.ReadIntCsv<NpcInfo>("SCShare/npc");
            buffInfos = CsvHelper.ReadIntCsv<BuffInfo>("SCShare/buff");
            buffEffectInfos = CsvHelper.ReadIntCsv<BuffEffectInfo>("SCShare/buff_effects");
            heroInfos = CsvHelper.ReadIntCsv<HeroInfo>("SCShare/hero");
            rankInfos = CsvHelper.ReadIntCsv<RankInfo>("SCShare/rank");
            taskInfos = CsvHelper.ReadIntCsv<TaskInfo>("SCShare/task");
            taskActivityInfos = CsvHelper.ReadIntCsv<TaskActivityInfo>("SCShare/task_activity");
            heroGradeInfos = CsvHelper.ReadIntCsv<HeroGradeInfo>("SCShare/hero_grade");
            itemInfos = CsvHelper.ReadIntCsv<ItemInfo>("SCShare/item");
            lootInfos = CsvHelper.ReadIntCsv<LootInfo>("SCShare/loot");
            // stageInfos is read from the file named level, while phaseInfos further down reads
            // the file named stage; the two are easy to swap by mistake.
            stageInfos = CsvHelper.ReadIntCsv<StageInfo>("SCShare/level");
            lotteryInfos = CsvHelper.ReadIntCsv<LotteryInfo>("SCShare/lottery");
            lotteryCusInfos = CsvHelper.ReadIntCsv<LotteryCustomInfo>("SCShare/lottery_custom");
            lotteryRwdInfos = CsvHelper.ReadIntCsv<LotteryRewardsInfo>("SCShare/lottery_rewards");
            EquipPropInfos = CsvHelper.ReadIntCsv<EquipPropInfo>("SCShare/equip_prop");
            EquipEnhanceInfos = CsvHelper.ReadIntCsv<EquipEnhanceInfo>("SCShare/equip_enhance");
            EquipSlotEnhanceInfos = CsvHelper.ReadIntCsv<EquipSlotEnhanceInfo>("SCShare/equip_slot_enhance");
            SectGradeInfos = CsvHelper.ReadIntCsv<SectGradeInfo>("SCShare/sect_grade");
            ShopInfos = CsvHelper.ReadIntCsv<ShopInfo>("SCShare/shop");
            RewardInfos = CsvHelper.ReadIntCsv<RewardInfo>("SCShare/reward");
            ReportInfos = CsvHelper.ReadIntCsv<ReportInfo>("SCShare/report");
            LootTypeInfos = CsvHelper.ReadIntCsv<LootTypeInfo>("SCShare/loot_type");
            // trialInfos comes from the file named examine.
            trialInfos = CsvHelper.ReadIntCsv<TrialInfo>("SCShare/examine");
            signInfos = CsvHelper.ReadIntCsv<SignInfo>("SCShare/sign");
            courseInfos = CsvHelper.ReadIntCsv<CourseInfo>("SCShare/course");
            condInfos = CsvHelper.ReadIntCsv<CondInfo>("SCShare/condition");
            condTypeInfos = CsvHelper.ReadIntCsv<CondTypeInfo>("SCShare/condition_type");
            neiliInfos = CsvHelper.ReadIntCsv<NeiliInfo>("SCShare/neili");
            // phaseInfos, not stageInfos, is the table read from SCShare/stage.
            phaseInfos = CsvHelper.ReadIntCsv<PhaseInfo>("SCShare/stage");
            ageTitleInfos = CsvHelper.ReadIntCsv<AgeTitleInfo>("SCShare/age_title");
            expectInfos = CsvHelper.ReadIntCsv<ExpectInfo>("SCShare/expect");
            gongfaInfos = CsvHelper.ReadIntCsv<GongfaInfo>("SCShare/gongfa");
            gongfaEffectInfos = CsvHelper.ReadIntCsv<GongfaEffectInfo>("SCShare/gongfa_effect");
            gongfaKeyPInfos = CsvHelper.ReadIntCsv<GongfaKeyPInfo>("SCShare/gongfa_key_point");
            courseRewardInfos = CsvHelper.ReadIntCsv<CourseRewardInfo>("SCShare/course_reward");
            skillTreeInfos = CsvHelper.ReadIntCsv<SkillTreeInfo>("SCShare/skill_tree");
            skillTreeFloorInfos = CsvHelper.ReadIntCsv<SkillTreeFloorInfo>("SCShare/skill_tree_floor");
            // itemRouteInfos comes from the file named route, and routeTypeInfos from route_type.
            itemRouteInfos = CsvHelper.ReadIntCsv<ItemRouteInfo>("SCShare/route");
            routeTypeInfos = CsvHelper.ReadIntCsv<RouteTypeInfo>("SCShare/route_type");
            mapChapterInfos = CsvHelper.ReadIntCsv<MapChapterInfo>("SCShare/map_chapter");
            mapSectionInfos = CsvHelper.ReadIntCsv<MapSectionInfo>("SCShare/map_section");
            mapGridInfos = CsvHelper.ReadIntCsv<MapGridInfo>("SCShare/map_grid");
            itemComposeInfos = CsvHelper.ReadIntCsv<ItemComposeInfo>("SCShare/item_compose");
            systemUnlockInfos = CsvHelper.ReadIntCsv<SystemUnlockInfo>("SCShare/system_unlock");
            tentInfos = CsvHelper.ReadIntCsv<TentInfo>("SCShare/tent");
            tentUpgradeInfos = CsvHelper.ReadIntCsv<TentUpgradeInfo>("SCShare/tent_upgrade");

            // Read from redpoint at the resource root, without the SCShare prefix the other tables
            // use.
            redPointInfos = CsvHelper.ReadIntCsv<RedPointInfo>("redpoint");
            guideInfos = CsvHelper.ReadIntCsv<GuideInfo>("SCShare/guide");
            lampInfos = CsvHelper.ReadIntCsv<LampInfo>("SCShare/lamp");

            // Only the tables listed here go through InitText; each field is replaced with
            // whatever InitText returns. Tables not listed, such as fight, hero, loot, shop and
            // reward, keep the values exactly as read from CSV.
            skillInfos = LanguageMgr.Instance.InitText<SkillInfo>(skillInfos);
            npcInfos = LanguageMgr.Instance.InitText<NpcInfo>(npcInfos);
            buffInfos = LanguageMgr.Instance.InitText<BuffInfo>(buffInfos);
            rankInfos = LanguageMgr.Instance.InitText<RankInfo>(rankInfos);
            taskInfos = LanguageMgr.Instance.InitText<TaskInfo>(taskInfos);
            itemInfos = LanguageMgr.Instance.InitText<ItemInfo>(itemInfos);
            stageInfos = LanguageMgr.Instance.InitText<StageInfo>(stageInfos);
            ReportInfos = LanguageMgr.Instance.InitText<ReportInfo>(ReportInfos);
            LootTypeInfos = LanguageMgr.Instance.InitText<LootTypeInfo>(LootTypeInfos);
            trialInfos = LanguageMgr.Instance.InitText<TrialInfo>(trialInfos);
            courseInfos = LanguageMgr.Instance.InitText<CourseInfo>(courseInfos);
            condInfos = LanguageMgr.Instance.InitText<CondInfo>(condInfos);
            neiliInfos = LanguageMgr.Instance.InitText<NeiliInfo>(neiliInfos);
            phaseInfos = LanguageMgr.Instance.InitText<PhaseInfo>(phaseInfos);
            ageTitleInfos = LanguageMgr.Instance.InitText<AgeTitleInfo>(ageTitleInfos);
            expectInfos = LanguageMgr.Instance.InitText<ExpectInfo>(expectInfos);
            gongfaInfos = LanguageMgr.Instance.InitText<GongfaInfo>(gongfaInfos);
            gongfaEffectInfos = LanguageMgr.Instance.InitText<GongfaEffectInfo>(gongfaEffectInfos);
            gongfaKeyPInfos = LanguageMgr.Instance.InitText<GongfaKeyPInfo>(gongfaKeyPInfos);
            skillTreeInfos = LanguageMgr.Instance.InitText<SkillTreeInfo>(skillTreeInfos);
            routeTypeInfos = LanguageMgr.Instance.InitText<RouteTypeInfo>(routeTypeInfos);
            guideInfos = LanguageMgr.Instance.InitText<GuideInfo>(guideInfos);
            mapChapterInfos = LanguageMgr.Instance.InitText<MapChapterInfo>(mapChapterInfos);
            mapSectionInfos = LanguageMgr.Instance.InitText<MapSectionInfo>(mapSectionInfos);
            mapGridInfos = LanguageMgr.Instance.InitText<MapGridInfo>(mapGridInfos);
            lampInfos = LanguageMgr.Instance.InitText<LampInfo>(lampInfos);
            systemUnlockInfos = LanguageMgr.Instance.InitText<SystemUnlockInfo>(systemUnlockInfos);
            tentInfos = LanguageMgr.Instance.InitText<TentInfo>(tentInfos);
            // Called after the text pass, so the stage and shop rows it indexes are the final
            // objects held in stageInfos and ShopInfos.
            BuildCfg();
        }

        /// <summary>
        /// Can be called any number of times; each call clears the previous dictionary before
        /// reading a new one from the notice resource at the root.
        /// </summary>
        public void UpdateNoticeInfo()
        {
            if (noticeInfos != null)
            {
                // Clearing empties the old dictionary object, so any caller still holding it from
                // GetNoticeInfos sees no entries, even if the read below returns nothing new.
                noticeInfos.Clear();
            }
            noticeInfos = CsvHelper.ReadIntCsv<NoticeInfo>("notice");
        }

        /// <summary>
        /// Both maps go from a stage's pre_id to that stage's id: main holds type 1 stages and
        /// tower holds type 2. If two stages of one type share a pre_id, the one enumerated later
        /// overwrites the other, which then cannot be reached by any of the four methods below.
        /// </summary>
        private Dictionary<int, int> mainStageDic = new Dictionary<int, int>();
        private Dictionary<int, int> towerStageDic = new Dictionary<int, int>();
        /// <summary>
        /// Finds the stage whose pre_id equals passStage. Example: stage 102 with pre_id 101 gives
        /// GetMainNextStage(101) = 102. When nothing follows, TryGetValue leaves nextStageId at 0,
        /// so 0 means no next stage.
        /// </summary>
        public int GetMainNextStage(int passStage)
        {
            int nextStageId = 0;
            mainStageDic.TryGetValue(passStage, out nextStageId);
            return nextStageId;
        }
        /// <summary>
        /// Same as GetMainNextStage but over the type 2 map; 0 again means no next stage.
        /// </summary>
        public int GetTowerNextStage(int passStage)
        {
            int nextStageId = 0;
            towerStageDic.TryGetValue(passStage, out nextStageId);
            return nextStageId;
        }
        /// <summary>
        /// Reverse lookup by linear scan over the map values; returns the pre_id recorded for
        /// curStage, so with the example above GetMainPreStage(102) = 101. Stage ids come from
        /// distinct table keys, so at most one entry can match. The method returns 0 both when
        /// curStage is missing and when its pre_id is 0, and callers cannot tell these apart.
        /// </summary>
        public int GetMainPreStage(int curStage)
        {
            foreach (var v in mainStageDic)
            {
                if (v.Value == curStage)
                {
                    return v.Key;
                }
            }
            return 0;
        }
        /// <summary>
        /// Type 2 counterpart of GetMainPreStage, with the same linear scan and the same two
        /// meanings of 0.
        /// </summary>
        public int GetTowerPreStage(int curStage)
        {
            foreach (var v in towerStageDic)
            {
                if (v.Value == curStage)
                {
                    return v.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Despite the trailing notes, BuildCfg keys both maps by ShopInfo.page, so the type
        /// argument of the two methods below is matched against page values. shopStageDic holds
        /// each page's distinct lower bounds in ascending order.
        /// </summary>
        private Dictionary<int, List<ShopInfo>> shopDic = new Dictionary<int, List<ShopInfo>>(); // type : shop
        private Dictionary<int, List<int>> shopStageDic = new Dictionary<int, List<int>>(); // type : stages
        /// <summary>
        /// Returns a new dictionary on every call, grouping by goods the page's rows whose
        /// inclusive range lower..upper contains passStage. Example: a row with lower 10 and upper
        /// 20 is included for passStage 10 and 20 but not for 21. An unknown page gives an empty
        /// dictionary, never null. The lists are new but hold the same ShopInfo objects as the
        /// table.
        /// </summary>
        public Dictionary<int, List<ShopInfo>> GetShopByStage(int passStage, int type)
        {
            List<ShopInfo> list = null;
            if (!shopDic.TryGetValue(type, out list))
            {
                return new Dictionary<int, List<ShopInfo>>();
            }
            Dictionary<int, List<ShopInfo>> dic = new Dictionary<int, List<ShopInfo>>();
            for (int i = 0; i < list.Count; i++)
            {
                ShopInfo ret = list[i];
                // Both bounds are inclusive, so a row with lower equal to upper matches only that
                // one stage.
                if (ret.lower <= passStage && passStage <= ret.upper)
                {
                    List<ShopInfo> same;
                    // Rows sharing a goods value are collected into one list in the order they
                    // appear in the page's list.
                    if (!dic.TryGetValue(ret.goods, out same))
                    {
                        same = new List<ShopInfo>();
                        dic[ret.goods] = same;
                    }
                    same.Add(ret);
                }
            }
            return dic;
        }
        /// <summary>
        /// Walks the page's sorted lower bounds and takes the first one strictly greater than
        /// curStage, then uses it as a key into the neili table rather than the stage table.
        /// Example: lowers [0, 10, 30] and curStage 10 give 30, so the result is GetNeiliInfo(30).
        /// It returns null for an unknown page or when curStage is at or past the largest lower
        /// bound.
        /// </summary>
        public NeiliInfo GetShopNextStage(int curStage, int type)
        {
            List<int> stages;
            if (shopStageDic.TryGetValue(type, out stages))
            {
                for (int i = 0; i < stages.Count; i++)
                {
                    // Strict less-than means a curStage equal to a lower bound moves on to the
                    // next bound, not that one.
                    if (curStage < stages[i])
                    {
                        return GetNeiliInfo(stages[i]);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds into the four index dictionaries created with the object; it reads the stage and
        /// shop tables and fills the stage and shop indexes in one pass over each.
        /// </summary>
        private void BuildCfg()
        {
            // Iterates stageInfos, so each key here is a stage id and the value supplies its type
            // and pre_id.
            var stages = GetStageInfos();
            foreach (var info in stages)
            {
                var stage = info.Value;
                // Only types 1 and 2 are indexed; stages of any other type are skipped and cannot
                // be found by the next and previous stage methods.
                if (stage.type == 1)
                {
                    // main stage
                    mainStageDic[stage.pre_id] = info.Key;
                }
                else if (stage.type == 2)
                {
                    // Same pre_id to id mapping as the main branch, for type 2 stages; a stage
                    // with pre_id 0 is what GetTowerNextStage(0) returns.
                    towerStageDic[stage.pre_id] = info.Key;
                }
            }
            // The shop rows are indexed twice: as full rows per page, and as sorted lower bounds
            // per page.
            var shops = GetShopInfos();
            foreach (var info in shops)
            {
                var shop = info.Value;
                List<ShopInfo> same;
                // Creates the page's list on first sight, then appends each row in the table's
                // enumeration order; GetShopByStage scans this list.
                if (!shopDic.TryGetValue(shop.page, out same))
                {
                    same = new List<ShopInfo>();
                    shopDic[shop.page] = same;
                }
                same.Add(shop);
                List<int> sameStage;
                // Separate list per page holding only the lower bounds, used by GetShopNextStage.
                if (!shopStageDic.TryGetValue(shop.page, out sameStage))
                {
                    sameStage = new List<int>();
                    shopStageDic[shop.page] = sameStage;
                }
                // The Contains check drops repeated bounds and the sort after each insert keeps
                // the list ascending. Example: lowers 30, 0, 10, 30 give [0, 10, 30], the order
                // GetShopNextStage relies on to find the next bound.
                if (!sameStage.Contains(shop.lower))
                {
                    sameStage.Add(shop.lower);
                    sameStage.Sort();
                }
            }
        }
    }
}
