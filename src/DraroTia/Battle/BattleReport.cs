/*
 * Records a battle into nested Dbase objects. ReportData holds the line-ups, the neili contest,
 * the fight count and the winner. Each fight goes under "f{index}", and each round under
 * "r{index}" inside the current fight. Each round's "seq" list collects action entries tagged with
 * a ReportType. The calls must come in order: NewFight before SetFightHero, FightResult,
 * SetRoundCount or NewRound, and NewRound before any action writer, since these write through
 * CurFight and CurSeq. BattleMoD reads the action entries back by the same keys.
 */
using System.Collections.Generic;
using System.Linq;
using Swift.Lib;

namespace DraroTia.Battle
{
    public class BattleReport
    {
        Dbase ReportData;				//战报主数据
        Dbase CurFight;					//当前战斗
        Dbase CurRound;					//当前回合
        List<Dbase> CurSeq;				//当前回合动作数据

        /// <summary>
        /// Only ReportData is created here; CurFight and CurSeq stay null until NewFight and
        /// NewRound run.
        /// </summary>
        public BattleReport()
        {
            ReportData = new Dbase();
        }

        //写阵型数据
        public void SetHeroData(List<BattleHeroData> lstHero, int camp, int isNpc)
        {
            // One entry per hero, and "left" starts equal to hp. For right-side heroes,
            // SetNpcLeftHP can later overwrite "left".
            List<Dbase> HeroData = new List<Dbase>();
            Dbase db;
            for (int i = 0; i < lstHero.Count; i++)
            {
                db = new Dbase();
                db.Add("id", lstHero[i].id);
                db.Add("lvl", lstHero[i].level);
                db.Add("hp", lstHero[i].hp);
                db.Add("nl", lstHero[i].neili);
                db.Add("camp", lstHero[i].camp);
                db.Add("s1", lstHero[i].skillid_1);
                db.Add("s1_c", lstHero[i].skillcost_1);
                db.Add("s2", lstHero[i].skillid_2);
                db.Add("s3", lstHero[i].skillid_3);
                db.Add("combo12", lstHero[i].skillcombo_2);
                db.Add("combo23", lstHero[i].skillcombo_3);
                db.Add("left", lstHero[i].hp);
                HeroData.Add(db);
            }

            // Camp 1 writes the l_isnpc and lhero keys, and any other camp writes the r-side keys.
            if (camp == 1)
            {
                ReportData.Add("l_isnpc", isNpc);
                ReportData.Add("lhero", HeroData);
            }
            else
            {
                ReportData.Add("r_isnpc", isNpc);
                ReportData.Add("rhero", HeroData);
            }
        }

        //写内力比拼数据
        public void SetNeiliResult(List<Dbase> dbNeili)
        {
            ReportData.Add("nl", dbNeili);
        }

        /// <summary>
        /// This int overload records a camp under "nlcamp", apart from the per-hero list stored
        /// under "nl".
        /// </summary>
        public void SetNeiliResult(int camp)
        {//内力比拼起效camp
            ReportData.Add("nlcamp", camp);
        }

        //写战斗场数
        public void SetFightCount(int fightCount)
        {
            ReportData.Add("fcnt", fightCount);
        }

        //写战斗结果
        public void SetBattleResult(int winnerCamp)
        {
            ReportData.Add("r", winnerCamp);
        }

        //开始一小战斗
        public void NewFight(int index)
        {
            CurFight = new Dbase();
            // Fights are keyed by the caller's index, for example f0 and f1. Later fight-level
            // writes go into this new Dbase until the next NewFight.
            ReportData.Add(string.Format("f{0}", index), CurFight);
        }

        //写当前小战斗参战英雄
        public void SetFightHero(BattleHeroData hero, int camp, List<Buff> lstBuff)
        {
            Dbase s = new Dbase();
            s.Add("id", hero.id);
            s.Add("totalhp", hero.totalhp);
            s.Add("curhp", hero.hp);
            s.Add("energy", hero.energy);
            s.Add("index", hero.index);	//计算下一个出场英雄

            Dbase db;
            List<Dbase> LstBuff = new List<Dbase>();
            for (int i = 0; i < lstBuff.Count; i++)
            {
                db = new Dbase();
                db.Add("id", lstBuff[i].info.id);
                db.Add("mul", lstBuff[i].multiple);
                // "r" stores each buff's remaining rounds at the moment of writing.
                db.Add("r", lstBuff[i].round);
                LstBuff.Add(db);
            }
            s.Add("buff", LstBuff);

            // Camp 1 is stored as l_hero, and any other camp as r_hero.
            string key = camp == 1 ? "l_hero" : "r_hero";
            CurFight.Add(key, s);
        }

        //写当前小战斗结果
        public void FightResult(int camp)
        {
            CurFight.Add("win", camp);
        }

        public void SetNpcLeftHP(BattleHeroData npc)
        {
            // Updates the first right-side entry whose id matches; if two NPCs share an id, only
            // the first one's "left" changes.
            var lst = ReportData.QueryDbaseList("rhero");
            Dbase d = null;
            for (int i = 0; i < lst.Count; i++)
            {
                d = lst[i];
                if (d.QueryInt("id") == npc.id)
                {
                    d.Set("left", npc.hp);
                    return;
                }
            }
        }

        public void SetRoundCount(int count)
        {
            CurFight.Add("rcnt", count);
        }

        #region 按回合进行的动作
        public void NewRound(int index)
        {
            CurRound = new Dbase();
            // A new seq list is made for each round; action writers append to it until the next
            // NewRound.
            CurSeq = new List<Dbase>();
            CurRound.Add("seq", CurSeq);
            CurFight.Add(string.Format("r{0}", index), CurRound);
        }

        //常规攻击
        public void Attack(int camp, int hid, 
            BattleHeroData hero = null, BattleHeroData enemy = null)//数值
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.Attack);
            db.Add("camp", camp);
            db.Add("hero", hid);
            // Stat snapshots are optional. When given, the keys are prefixed me_ and enemy_, for
            // example me_attack.
            if (hero != null) { PackTestInfo(db, hero, "me_"); }
            if (enemy != null) { PackTestInfo(db, enemy, "enemy_"); }
            CurSeq.Add(db);
        }

        //技能或绝招
        public void Skill(int camp, int skillid, int hid, int sindex = 1,
            BattleHeroData hero = null, BattleHeroData enemy = null)//数值
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.Skill);
            db.Add("camp", camp);
            db.Add("skill", skillid);
            db.Add("hero", hid);
            // sindex chooses the combo banner in BattleMoD: 2 and 3 show one, and 1 shows none.
            db.Add("sindex", sindex);
            if (hero != null) { PackTestInfo(db, hero, "me_"); }
            if (enemy != null) { PackTestInfo(db, enemy, "enemy_"); }
            CurSeq.Add(db);
        }

        //受伤
        public void Hurt(int camp, int src, int dmgtype, int dmg)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.Damage);
            db.Add("camp", camp);
            db.Add("src", src);
            db.Add("dmgtype", dmgtype);
            db.Add("dmg", dmg);
            CurSeq.Add(db);
        }

        //附加BUff
        public void AddBuff(int camp, int buffid, int multiple, int time)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.Buff);
            db.Add("camp", camp);
            db.Add("buff", buffid);
            db.Add("mul", multiple);
            db.Add("time", time);
            CurSeq.Add(db);
        }

        //BUFF导致的生命变化
        public void BuffDamage(int camp, int buffid, int dmg)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.BuffDamage);
            db.Add("camp", camp);
            db.Add("buff", buffid);
            db.Add("dmg", dmg);
            CurSeq.Add(db);
        }

        //消除BUFF
        public void RemoveBuff(int camp, int buffid)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.RemoveBuff);
            db.Add("camp", camp);
            db.Add("buff", buffid);
            CurSeq.Add(db);
        }

        //清除所有BUFF
        public void ClearBuff(int camp)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.ClearBuff);
            db.Add("camp", camp);
            CurSeq.Add(db);
        }

        //加血
        public void Heal(int camp, int heal, int src)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.Heal);
            db.Add("camp", camp);
            db.Add("src", src);
            db.Add("heal", heal);
            CurSeq.Add(db);
        }

        //内元状态改变 自动协助和招式释放变化
        public void EnergyChanged(int camp, int val, int delta, int auto)
        {
            Dbase db = new Dbase();
            db.Add("type", (int)ReportType.Energy);
            db.Add("camp", camp);
            db.Add("val", val);
            db.Add("delta", delta);
            db.Add("auto", auto);
            CurSeq.Add(db);
        }

        //添加动作分隔符
        public void AddSpliter()
        {
            // A separator is added only after at least one entry and never twice in a row, so an
            // empty round gets none and repeated calls add just one.
            if (CurSeq.Count > 0)
            {
                Dbase last = CurSeq.Last();
                if (last.QueryInt("type") == (int)ReportType.Spiltter) return;//最后一个是分隔符了

                Dbase db = new Dbase();
                db.Add("type", (int)ReportType.Spiltter);
                CurSeq.Add(db);
            }
        }
        #endregion

        #region 解读战报 提取信息
        public Dbase GetData()
        { return ReportData; }

        /// <summary>
        /// Reads the camp stored by SetBattleResult under "r".
        /// </summary>
        public int GetWinnerCamp()
        { return ReportData.QueryInt("r"); }
        #endregion

        /// <summary>
        /// Writes eight combat stats under the given prefix; resistances use the shorter keys
        /// weapon_res, surgery_res and magic_res.
        /// </summary>
        void PackTestInfo(Dbase db, BattleHeroData hero, string prestr)
        {
            if (hero != null)
            {
                db.Add(prestr + "attack", hero.attack);
                db.Add(prestr + "defend", hero.defend);
                db.Add(prestr + "agi", hero.agi);
                db.Add(prestr + "str", hero.str);
                db.Add(prestr + "mag", hero.mag);
                db.Add(prestr + "weapon_res", hero.weapon_resistance);
                db.Add(prestr + "surgery_res", hero.surgery_resistance);
                db.Add(prestr + "magic_res", hero.magic_resistance);
            }
        }
    }
}
