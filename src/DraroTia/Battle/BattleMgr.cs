/*
 * Builds a Battle from two lists of hero references. Each list becomes BattleHeroData for camp 1
 * (left) or camp 2 (right). Entries are loaded either from the player's heroes by token or from
 * NPC config by numeric id. Every hero's Owner is then set to the battle, so attribute lookups can
 * reach it.
 */
using System;
using System.Collections.Generic;
using DraroTia;

namespace DraroTia.Battle
{
    public static class BattleMgr
    {
        /// <summary>
        /// The right list holds NPC ids when r_Npc is true and player hero tokens otherwise; the
        /// left list is read as player hero tokens.
        /// </summary>
        public static Battle NewBattle(PlayerData player, List<string> LstLeftHero, List<string> LstRightHero, bool l_Npc = true, bool r_Npc = true)
        {
            Battle b = new Battle();

            b.report = new BattleReport();//重置战报信息
            b.l_isNpc = 0;
            b.r_isNpc = 1;

            //计算和包装我方英雄属性
            PrepareHero(player, LstLeftHero, false, 1, b.lstLeftHero);
            //计算和包装敌方英雄属性
            PrepareHero(player, LstRightHero, r_Npc, 2, b.lstRightHero);

            SetBattleIntf(b.lstLeftHero, b);
            SetBattleIntf(b.lstRightHero, b);
            return b;
        }

        static void PrepareHero(PlayerData player, List<string> lst, bool isNpc, int camp, List<BattleHeroData> heroList)
        {
            // The target list is cleared first, so no earlier entries remain, and index records
            // each hero's position in the input list.
            heroList.Clear();
            BattleHeroData d = null;
            for (int i = 0; i < lst.Count; i++)
            {
                if (isNpc)
                { d = CreateNpcHero(int.Parse(lst[i])); }
                else
                { d = CreatePlayerHero(player, lst[i]); }

                d.camp = camp;
                d.index = i;
                heroList.Add(d);
            }
        }

        static BattleHeroData CreatePlayerHero(PlayerData player, string token)
        {
            Hero h = player.HeroMgr.Query(token) as Hero;
            // A token not found as a Hero throws with a localized message, so the line-up never
            // has a gap.
            if (h == null)
            { throw new Exception(string.Format(LanguageMgr.Instance.GetText("BATTLEMGR_52", "找不到英雄{0}"), token)); }

            BattleHeroData hero = new BattleHeroData(h.id);
            hero.isNpc = false;
            hero.LoadHeroProper(player, h);
            return hero;
        }

        static BattleHeroData CreateNpcHero(int id)
        {
            BattleHeroData hero = new BattleHeroData(id);
            hero.isNpc = true;

            var npc = Game.Config.ConfigMgr.Instance.GetNpcInfo(id);
            if (npc == null)
            { throw new Exception(string.Format(LanguageMgr.Instance.GetText("BATTLEMGR_65", "找不到NPC，id={0}"), id)); }

            var fight = npc.fight_id;
            // Level comes from the NPC's grade and is set after loading, because LoadNpcProper
            // does not assign it.
            hero.LoadNpcProper(fight);
			hero.level = npc.grade;
            return hero;
        }

        static void SetBattleIntf(List<BattleHeroData> lst, IBattle ibat)
        {
            // NewBattle passes the Battle itself here, so Battle has to be usable as IBattle.
            if (ibat == null) { return; }

            for (int i = 0; i < lst.Count; i++)
            {
                lst[i].Owner = ibat;
            }
        }
    }
}
