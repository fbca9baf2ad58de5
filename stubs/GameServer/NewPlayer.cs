/*
 * A new player, built plainly from the shipped Configs tables (read through the game's
 * ConfigMgr): the first hero row as the player's own hero, the first stage (phase) row for age
 * and fatigue, the first neili row; bags, skills, shops and notices empty; growprofile.ic with
 * the three starting questions unanswered (-1). Keys as DraroTia.PlayerData reads them.
 */
using System;
using System.Linq;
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
                { "task", new int[0] },
                { "afkcds", new long[0] },
                { "course", new Dbase() },
            };
            var phase = cfg.GetPhaseInfos().Values.OrderBy(p => p.id).FirstOrDefault();
            if (phase != null)
            {
                profile["phase"] = phase.id;
                profile["age"] = phase.start_age;
                profile["fatigue"] = phase.fatigue_limit;
            }
            var neili = cfg.GetNeiliInfos().Values.OrderBy(n => n.id).FirstOrDefault();
            if (neili != null)
            {
                profile["neili"] = neili.id;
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
            }
            return new Dbase()
            {
                { "profile", profile },
                { "heroprofile", heroes },
                { "skillprofile", new Dbase() },
                { "stuffprofile", new Dbase() },
                { "shop0", new Dbase() },
                { "shop1", new Dbase() },
                { "shop2", new Dbase() },
                { "growprofile", new Dbase()
                    {
                        { "ic", new int[] { -1, -1, -1 } },
                        { "cond", new int[0] },
                        { "eplist", new Dbase() },
                        { "gf", new Dbase() },
                        { "skf", new Dbase() },
                    }
                },
                { "notice", new Dbase() },
                { "statprofile", new Dbase() },
            };
        }
    }
}
