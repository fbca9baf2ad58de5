/*
 * Turns battle report entries into display text. ParseAction takes one action's entries and finds
 * the actor's hero and camp from the first Attack or Skill entry. It renders each entry with a
 * config template chosen by type and by whether the entry's camp matches the actor's. Non-empty
 * pieces are joined with commas and closed with a full stop. Names are looked up as heroes first,
 * then as NPCs.
 */
using System.Collections.Generic;
using Game.Config;
using Swift.Lib;
using System.Text;

namespace DraroTia.Battle
{
    public static class BattleMoD
    {
        #region 战报解读
        /// <summary>
        /// Reads the left id as a hero and the right id as an NPC.
        /// </summary>
        public static string BeginFight(int lhero, int rhero)
        {
            var hero = ConfigMgr.Instance.GetHeroInfo(lhero);
            var npc = ConfigMgr.Instance.GetNpcInfo(rhero);

            return string.Format("{0} VS {1}", hero.name, npc.name);
        }

        /// <summary>
        /// index is zero-based, so round 0 is shown as round 1.
        /// </summary>
        public static string BeginRound(int index)
        {
            return string.Format(LanguageMgr.Instance.GetText("BATTLEMOD_25", "第{0}回合"), index + 1);
        }

        /// <summary>
        /// Appends one formatted piece per entry after the title, filling the Neili template with
        /// name, ratio and dmg in that order. The isnpc flag tells GetHeroName which table to use.
        /// </summary>
        public static string ParseNeili(List<Dbase> lst)
        {
            StringBuilder sb = new StringBuilder();

            string title =  LanguageMgr.Instance.GetText("BATTLEMOD_31", "<color=red>内力比拼结束</color>");
            sb.Append(title);

            Dbase db;
            string template = ConfigHelper.GetReportModTemplate((int)ReportType.Neili);

            for (int i = 0; i < lst.Count; i++)
            {
                db = lst[i];
                var name = ConfigHelper.GetHeroName(db.QueryInt("id"), db.QueryBoolean("isnpc"));
                sb.Append(string.Format(template, name, db.QueryFloat("ratio"), db.QueryInt("dmg")));
            }

            return sb.ToString();
        }

        public static string ParseAction(List<Dbase> lst)
        {
            // An empty list returns before any lookup.
            if (lst.Count == 0) { return string.Empty; }

            int actioncamp = 0;
            int actionhero = 0;
            // The bool result is ignored; if no Attack or Skill entry exists, actor id and camp
            // stay 0.
            ParseActionHero(lst, out actionhero, out actioncamp);

            string r;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lst.Count; i++)
            {
                r = ParseEffect(lst[i], actionhero, actioncamp);
                if (!string.IsNullOrEmpty(r))
                { sb.Append(string.Format(",{0}", r)); }
            }

            // Each piece was prefixed with a comma, so the first character is removed and "。"
            // appended; pieces A and B give "A,B。".
            if (sb.Length > 0) { sb.Remove(0, 1); sb.Append("。"); }
            return sb.ToString();
        }

        static bool ParseActionHero(List<Dbase> lst, out int actionhero, out int actioncamp)
        {
            actionhero = 0;
            actioncamp = 0;

            Dbase db = null;
            int type = 0;

            for (int i = 0; i < lst.Count; i++)
            {
                db = lst[i];
                type = db.QueryInt("type");
                if (type == (int)ReportType.Attack || type == (int)ReportType.Skill)
                {
                    actionhero = db.QueryInt("hero");
                    actioncamp = db.QueryInt("camp");
                    return true;
                }
            }

            return false;
        }

        static string ParseEffect(Dbase db, int actionhero, int actioncamp)
        {
            int type = db.QueryInt("type");
            int camp = db.QueryInt("camp");
            // Variant 1 of the template is used for entries in the actor's camp and variant 2 for
            // the other camp; a missing template drops the entry.
            string template = ConfigHelper.GetReportModTemplate(type, camp == actioncamp ? 1 : 2);
            if (string.IsNullOrEmpty(template)) { return string.Empty; }

            //英雄名
            string name = string.Empty;
            // Every entry type that shows a name uses the actor's name, not a hero read from the
            // entry.
            var hero = ConfigMgr.Instance.GetHeroInfo(actionhero);
            if (hero != null)
            {
                name = hero.name;
            }
            else
            {
                var npc = ConfigMgr.Instance.GetNpcInfo(actionhero);
                name = npc == null ? string.Empty : npc.name;
            }

            // Types without a case here, such as BuffDamage, RemoveBuff, ClearBuff or Spiltter,
            // give an empty string even when a template exists.
            switch ((ReportType)type)
            {
                case ReportType.Attack: { return string.Format(template, name); }
                case ReportType.Skill:
                    {
                        //技能
                        int skillid = db.QueryInt("skill");
                        int sindex = db.QueryInt("sindex");
                        var skillname = ConfigHelper.GetColorfulSkillName(skillid);
                        string combo = string.Empty;
                        switch (sindex)
                        {
                            case 1: break;
                            case 2: combo = LanguageMgr.Instance.GetText("BATTLEMOD_117", "<color=#ffff00>二连击！！</color>"); break;
                            case 3: combo = LanguageMgr.Instance.GetText("BATTLEMOD_120", "<color=#ff0000>三连击！！！</color>"); break;
                            default: break;
                        }
                        // The combo banner is prepended to the template before formatting. sindex
                        // 2 or 3 shows its banner, and any other value adds nothing.
                        return string.Format(combo + template, name, skillname);
                    }
                case ReportType.Buff: { int bid = db.QueryInt("buff"); var buff = ConfigMgr.Instance.GetBuffInfo(bid); return string.Format(template, buff.name); }
                case ReportType.Damage: { int dmg = db.QueryInt("dmg"); return string.Format(template, dmg); }
                case ReportType.Heal: { int heal = db.QueryInt("heal"); return string.Format(template, heal); }
                case ReportType.Energy:
                    {
                        int auto = db.QueryInt("auto");
                        // A nonzero auto falls through to the empty result, which ParseAction
                        // skips.
                        if (auto == 0) { int d = db.QueryInt("delta"); return string.Format(template, d); }//自然恢复不报
                        break;
                    }
                default: break;
            }

            return string.Empty;
        }
        #endregion
    }
}
