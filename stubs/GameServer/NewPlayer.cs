/*
 * A new player, built plainly from the shipped Configs tables (read through the game's
 * ConfigMgr): the first hero row as the player's own hero, the first stage (phase) row for age
 * (not yet fatigued), the first neili row; the shops stocked from the shop and loot tables for that
 * neili stage; the bag with two of the first equipment row (one to enhance or rank up, one to
 * feed it) and two of the first usable item row; skills and notices empty (the hero row's
 * skill_1 is 0: skills are learned on the skill tree, Learning.cs); growprofile.ic with
 * the three starting questions unanswered (-1); the first chapter of the map open; every task
 * not done (0, the list indexed by task id), every course row learned (1), every gongfa not
 * begun (0), the first skill-tree floor open (1, the others 0); the hero's battle values from its
 * row (see below). Keys as DraroTia.PlayerData reads them.
 */
using System;
using System.Linq;
using DraroTia.Business;
using Game.Config;
using Swift.Lib;

namespace StandIn.Server
{
    public static class NewPlayer
    {
        public static Dbase Build(string account, string name, int num)
        {
            var cfg = ConfigMgr.Instance;
            var profile = new Dbase()
            {
                { "id", account },
                { "name", name },
                { "nm", num },
                { "rt", (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds },
                { "sts", new Dbase() },
                { "cls", new Dbase() },
                { "task", new int[cfg.GetTaskInfos().Count] },
                { "afkcds", new long[0] },
                { "course", Keyed(cfg.GetCourseInfos().Keys, id => 1) },
            };
            var phase = cfg.GetPhaseInfos().Values.OrderBy(p => p.id).FirstOrDefault();
            if (phase != null)
            {
                profile["phase"] = phase.id;
                profile["age"] = phase.start_age;
                profile["fatigue"] = 0; // it grows with training up to the phase's fatigue_limit
            }
            var neili = cfg.GetNeiliInfos().Values.OrderBy(n => n.id).FirstOrDefault();
            if (neili != null)
            {
                profile["neili"] = neili.id;
            }
            // the map: the first chapter with its sections open (2; the client checks the neili each
            // requires) and their cells fresh (1), the start cells (initial 2) passed (left out)
            var chapter = cfg.GetMapChapterInfos().Values.OrderBy(c => c.id).FirstOrDefault();
            if (chapter != null)
            {
                profile["cpt"] = chapter.id;
                foreach (var section in cfg.GetMapSectionInfos().Values.Where(s => s.chapter_id == chapter.id))
                {
                    profile.QueryDbase("sts")[section.id.ToString()] = 2;
                    foreach (var cell in cfg.GetMapGridInfos().Values.Where(c => c.section_id == section.id && c.initial != 2))
                    {
                        profile.QueryDbase("cls")[cell.id.ToString()] = 1;
                    }
                }
            }
            var heroes = new Dbase();
            var hero = cfg.GetHeroInfos().Values.OrderBy(h => h.id).FirstOrDefault();
            if (hero != null)
            {
                heroes["h1"] = new Dbase()
                {
                    { "token", "h1" },
                    { "id", hero.id },
                    { "level", 1 },
                    { "role", true },
                    { "s1", string.Empty },
                    { "s2", string.Empty },
                    { "s3", string.Empty },
                    { "equip", new Dbase() },
                };
                // its battle values, the profile's: as the hero and hero_grade rows give them at level 1
                // (the others, af, hit, dodge, block, ctc, ctcp, bqp, wgp, ngp, have no column: 0)
                profile["qx"] = bnCommonHelper.GetHeroPropValue(hero.group, hero.rank, "气血", 1);
                profile["gj"] = bnCommonHelper.GetHeroPropValue(hero.group, hero.rank, "攻击", 1);
                profile["fy"] = bnCommonHelper.GetHeroPropValue(hero.group, hero.rank, "防御", 1);
                profile["bq"] = bnCommonHelper.GetHeroPropValue(hero.group, hero.rank, "兵器", 1);
                profile["wg"] = bnCommonHelper.GetHeroPropValue(hero.group, hero.rank, "外功", 1);
                profile["ng"] = bnCommonHelper.GetHeroPropValue(hero.group, hero.rank, "内功", 1);
            }
            return new Dbase()
            {
                { "profile", profile },
                { "heroprofile", heroes },
                { "skillprofile", new Dbase() },
                { "stuffprofile", Stuffs(cfg) },
                { "shop0", Shop(cfg, 0, profile.QueryInt("neili")) },
                { "shop1", Shop(cfg, 1, profile.QueryInt("neili")) },
                { "shop2", Shop(cfg, 2, profile.QueryInt("neili")) },
                { "growprofile", new Dbase()
                    {
                        { "ic", new int[] { -1, -1, -1 } },
                        { "cond", new int[0] },
                        { "eplist", new Dbase() },
                        { "gf", Keyed(cfg.GetGongfaInfos().Keys, id => 0) },
                        { "skf", Keyed(cfg.GetSkillTreeFloorInfos().Keys, floor => floor == cfg.GetSkillTreeFloorInfos().Keys.Min() ? 1 : 0) },
                    }
                },
                { "notice", new Dbase() },
                { "statprofile", new Dbase() },
            };
        }

        // One entry per table row id: id -> value.
        static Dbase Keyed(System.Collections.Generic.IEnumerable<int> ids, Func<int, int> value)
        {
            var db = new Dbase();
            foreach (int id in ids)
            {
                db[id.ToString()] = value(id);
            }
            return db;
        }

        // The bag: stuffs keyed by token, as DraroTia.StuffContainer reads them.
        static Dbase Stuffs(ConfigMgr cfg)
        {
            var stuffs = new Dbase();
            var items = cfg.GetItemInfos().Values.OrderBy(i => i.id).ToList();
            ItemInfo equip = items.FirstOrDefault(i => i.type == (int)GlobalConst.StuffType.EquipSlot);
            if (equip != null)
            {
                stuffs["e1"] = new Dbase() { { "token", "e1" }, { "id", equip.id }, { "count", 1 } };
                stuffs["e2"] = new Dbase() { { "token", "e2" }, { "id", equip.id }, { "count", 1 } };
            }
            ItemInfo usable = items.FirstOrDefault(i => i.usable == 1);
            if (usable != null)
            {
                stuffs["u1"] = new Dbase() { { "token", "u1" }, { "id", usable.id }, { "count", 2 } };
                stuffs["u2"] = new Dbase() { { "token", "u2" }, { "id", usable.id }, { "count", 1 } };
            }
            return stuffs;
        }

        // A shop page for the neili stage: per goods slot its first row, whose item is the first
        // row of its loot group (the entry keyed by the shop row id, as DraroTia.ShopData reads it);
        // a restock draws the page anew the same way (Economy.cs).
        internal static Dbase Shop(ConfigMgr cfg, int page, int neili)
        {
            var shop = new Dbase();
            foreach (var slot in cfg.GetShopByStage(neili, page).Values)
            {
                ShopInfo info = slot.OrderBy(s => s.id).First();
                LootInfo loot = cfg.GetLootInfos().Values.Where(l => l.lootid == info.loot_id).OrderBy(l => l.index).FirstOrDefault();
                if (loot != null)
                {
                    shop[info.id.ToString()] = new Dbase() { { "item", BonusUtil.BuildBonus(loot.loottype, loot.lootcount, loot.lootresultid) }, { "so", false } };
                }
            }
            return shop;
        }
    }
}
