/*
 * Runs one battle between two hero lists and records every step in a BattleReport that must be
 * assigned before RunBattle is called. RunBattle first compares the summed neili of both sides,
 * which takes a share of HP from the losing side (or from both sides on a tie) and sets damageadd
 * from the neili level gap. It then repeatedly pairs the first living hero of each side and runs
 * HeroFight, a loop of at most 30 rounds of HeroAction calls followed by a buff tick, until
 * CheckWinner finds one side fully dead. The hero lists, buffmgr and report are shared across all
 * fights, so buffs and energy can pass from a fallen hero to the next one through
 * InitHeroBeforeFight.
 */
using Game.Config;
using Swift.Lib;
using System.Collections.Generic;
using System;
/// <summary>
/// 战斗规则：
/// 0，发起战斗；
/// 1，内功对拼；
/// 2，先手排序quick;
/// 3，战斗中buff；
/// 4，伤害值计算；
/// 5，死亡判定；
/// 6，重复2~5直到战斗结束；
/// </summary>
namespace DraroTia.Battle
{
	/// <summary>
	/// 内力对拼规则：
	/// 双方内力总和对拼，根据攻守惩罚对HP造成减益伤害；
	/// </summary>
	public class Battle : IBattle
	{
		public enum Camp { LEFT = CampDefine.Left, RIGHT = CampDefine.Right }

		public List<BattleHeroData> lstLeftHero;
		public List<BattleHeroData> lstRightHero;

		/// <summary>
		/// Passed to report.SetHeroData as the NPC flag of each side; by default the left side is 0
		/// and the right side is 1.
		/// </summary>
		public int l_isNpc;
		public int r_isNpc = 1;

		public BattleReport report;
	
		public BuffMgr buffmgr;

		/// <summary>
		/// Used by NeiliLevelPress: csFIX_RATE is added per neili level of difference and csBUFF is
		/// the base bonus. csDEBUFF is both the base HP percent lost on a neili tie and the damage
		/// penalty given to the weaker side.
		/// </summary>
		const int csFIX_RATE = 4;
		const int csBUFF = 10;
		const int csDEBUFF = 20;
		
		public Battle()
		{
            buffmgr = new BuffMgr();
			lstLeftHero = new System.Collections.Generic.List<BattleHeroData>();
			lstRightHero = new System.Collections.Generic.List<BattleHeroData>();
		}
		/// <summary>
		/// The lists are set to null here, so RunBattle cannot run on this instance afterwards.
		/// </summary>
		public void Destroy()
		{
			lstLeftHero.Clear() ;
			lstLeftHero = null;
			lstRightHero.Clear();
			lstRightHero = null;
		}
		
		public bool RunBattle()
		{
			report.SetHeroData(lstLeftHero,1,l_isNpc);
			report.SetHeroData(lstRightHero, 2, r_isNpc);
			// An empty side loses straight away with no neili phase, and the right side is checked
			// first, so if both sides are empty the result is 1.
			if(lstRightHero == null || lstRightHero.Count == 0)
			{
				report.SetBattleResult(1);
				return true;
			}

			if(lstLeftHero == null || lstLeftHero.Count == 0)
			{
				report.SetBattleResult(2);
				return true;
			}

			HeroNeiliFight(lstLeftHero,lstRightHero);

			BattleHeroData preOneHeroData = null;
			BattleHeroData nextOneHeroData = null;
			
			int first =1;
			int count = 0;
			
			//战斗优先级
			lstLeftHero[0].AddEnergy(lstLeftHero[0].initenergyadd);

            while (CheckWinner(lstLeftHero, lstRightHero) == 0)
			{
				report.NewFight(count);
				preOneHeroData = InitHeroBeforeFight(preOneHeroData, GetAliveHero(lstLeftHero));
                nextOneHeroData = InitHeroBeforeFight(nextOneHeroData, GetAliveHero(lstRightHero));
                report.SetFightHero(preOneHeroData, 1, buffmgr.GetBuffByType(preOneHeroData, 0));
				report.SetFightHero(nextOneHeroData, 2, buffmgr.GetBuffByType(nextOneHeroData, 0));

				// Ties in quick go to the left side (1).
				first = preOneHeroData.quick >= nextOneHeroData.quick ? 1 : 2;
				int winner = HeroFight(preOneHeroData, nextOneHeroData, first);
				
				report.FightResult(winner);
				report.SetNpcLeftHP(nextOneHeroData);
				first = 3 - first;
				count++;
			}

			report.SetFightCount(count);
			report.SetBattleResult(CheckWinner(lstLeftHero,lstRightHero));
			
			return true;
		}

		/// <summary>
		/// The first time, preHero is null and the new hero is used as is. When a different hero
		/// replaces the last fighter, buffs are passed on through buffmgr.Inherit and the energy
		/// carries over. When the same hero fights again, its buffs are cleared.
		/// </summary>
		BattleHeroData InitHeroBeforeFight(BattleHeroData preHero, BattleHeroData nextHero)
		{
			if (preHero == null)
			{
				return nextHero;
			}
			if (preHero != nextHero)
			{
				buffmgr.Inherit(preHero, nextHero);
				nextHero.energy = preHero.energy;
			}
			else
			{//自己跟自己战斗，应该清除buff
				ClearBuff(nextHero);
			}
			return nextHero;
		}

		/// <summary>
		/// Sums neili for each side. The penalty modifiers arDiff and bsDiff are read only from the
		/// left side's first hero, and arDiff is negated before it is applied to the left list.
		/// </summary>
		void HeroNeiliFight(List<BattleHeroData> lHeroList, List<BattleHeroData> rHeroList)
		{
			int lNeiliVal = 0;
			int rNeiliVal = 0;
			
			for (int i=0; i<lHeroList.Count; ++i)
			{//算出内力总和
				lNeiliVal += lHeroList[i].neili;
			}
			
			for (int i=0; i<rHeroList.Count; ++i)
			{//算出内力总和
				rNeiliVal += rHeroList[i].neili;
			}
			
			List<Swift.Lib.Dbase> lstReport = new List<Swift.Lib.Dbase>();
			int arDiff = lHeroList[0].neilipunishreduce_self;
			int bsDiff = lHeroList[0].neilipunishadd_enemy;
			int lNeiliLv = 0;
			int rNeiliLv = 0;
			
			NeiliInfo lInfo = ConfigMgr.Instance.GetNeiliInfo(lHeroList[0].neiliid);
			if (lInfo != null)
			{
				lNeiliLv = lInfo.level_id; 
			}
			lInfo = ConfigHelper.GetNeiliInfo(rNeiliVal);
			if (lInfo != null)
			{
				rNeiliLv = lInfo.level_id; 
			}
            bool bExtra = false;
			
			if (lNeiliVal == rNeiliVal)
			{//内力相等
                NeiliPunish(lHeroList, lstReport, arDiff*-1);
				NeiliPunish(rHeroList, lstReport, bsDiff);
				
				report.SetNeiliResult(0);
			}
            else if (lNeiliVal > rNeiliVal)
            {//右方内力低
                bExtra = true;
                NeiliPunish(rHeroList, lstReport, lNeiliVal, rNeiliVal, bsDiff);
				report.SetNeiliResult(1);
            }
			else
            {//左方内力低
				NeiliPunish(lHeroList, lstReport, rNeiliVal, lNeiliVal, arDiff*-1);
				
				report.SetNeiliResult(2);
			}

            // If the left side did not win the comparison (a tie or a loss), its first hero's
            // energy properties are cleared.
            if (!bExtra)
            {
                lHeroList[0].ClearEnergyProp();
            }

            NeiliLevelPress(lHeroList, rHeroList, lNeiliLv, rNeiliLv);
			
			report.SetNeiliResult(lstReport);
		}
		/// <summary>
		/// 处理平手
		/// </summary>
		/// <param name="HeroList"></param>
		/// <param name="lstReport"></param>
		void NeiliPunish(List<BattleHeroData> HeroList,List<Dbase> lstReport,int addition)
		{
			int ratio = csDEBUFF + addition;
			ratio = Math.Min(ratio,100);
			ratio = Math.Max(ratio, 0);
			
			int val = 0;
			Dbase data = null;
            for (int i=0; i<HeroList.Count; ++i)
			{
				data = new Dbase();
				val = (int)Math.Round(HeroList[i].hp * (ratio * 1f / 100));
				HeroList[i].hp -= val;

				data.Add("id", HeroList[i].id);
                data.Add("isnpc", HeroList[i].isNpc);
                data.Add("dmg", val);
				data.Add("ratio", ratio);
				
				lstReport.Add(data);
			}
		}
		/// <summary>
		/// 胜方小伤害
		/// </summary>
		/// <param name="HeroList"></param>
		/// <param name="lstReport"></param>
		void NeiliPunish(List<BattleHeroData> HeroList, List<Dbase> lstReport, int neiliWinner, int neiliLoser, int addition)
		{
			int val = 0;
			Dbase data = null;
			
			float ratio = 0.2f + (float)Math.Min(0.15, (neiliWinner - neiliLoser) / Math.Max((float)neiliLoser, 1f) * 0.15f);
			
			ratio += addition * 0.01f;
			ratio = Math.Max(ratio, 0);
			ratio = Math.Min(ratio, 100);
			
			for (int i=0; i<HeroList.Count; ++i)
			{
				data = new Dbase();
				val = (int)Math.Round(HeroList[i].hp * ratio);
				HeroList[i].hp -= val;
				
				data.Add("id", HeroList[i].id);
                data.Add("isnpc", HeroList[i].isNpc);
                data.Add("dmg", val);
				// The ratio is stored as a percent, unlike the tie case, which already stores it
				// as a percent value.
				data.Add("ratio", ratio*100);
				
				lstReport.Add(data);
			}
		}

		/// <summary>
		/// Overwrites damageadd on every hero of both lists. For example, levels 5 against 3 give
		/// the stronger side 2*4+10=18 and the weaker side -20; equal levels leave damageadd
		/// unchanged.
		/// </summary>
		void NeiliLevelPress(List<BattleHeroData> lHeroList, List<BattleHeroData> rHeroList, int lNeiliLv, int rNeiliLv)
		{
			if (lNeiliLv == rNeiliLv)
			{
				return;
			}

			List<BattleHeroData> stronger = null;
			List<BattleHeroData> weak = null;

			stronger = lNeiliLv > rNeiliLv ? lHeroList : rHeroList;
			weak = lNeiliLv > rNeiliLv ? rHeroList : lHeroList;
			//分配buff
			
			int rise = Math.Abs(lNeiliLv - rNeiliLv) * csFIX_RATE + csBUFF;
			int fall = -csDEBUFF;

			for (int i=0; i<stronger.Count; ++i)
			{
				stronger[i].damageadd = rise;
			}
			
			for (int i=0; i<weak.Count; ++i)
			{
				weak[i].damageadd = fall;
			}
		}
		/// <summary>
		/// 两人战斗规则
		/// </summary>
		/// <param name="LeftHero"></param>
		/// <param name="RightHero"></param>
		/// <param name="FirstActCamp"></param>
		/// <returns></returns>
		
		int HeroFight(BattleHeroData LeftHero, BattleHeroData RightHero, int FirstActCamp)
		{
			int ForEver = 0;
			BattleHeroData firstHero = FirstActCamp == 1? LeftHero:RightHero;
			BattleHeroData secondHero = FirstActCamp == 1? RightHero:LeftHero;

			//先进行战斗
			bool actLose = false;
			// Each round is one action by each hero followed by a buff tick, and it stops as soon
			// as either hero dies.
			while (LeftHero.alive && RightHero.alive)
			{
				if (ForEver >= 30)
				{
					actLose = true;
					break;
				}
				report.NewRound(ForEver);
				RunRound(firstHero, secondHero);
				ForEver++;
			}
			
			report.SetRoundCount(ForEver);

			// When 30 rounds pass without a death, one hero is killed with Int32.MaxValue damage.
			// If the left hero is an NPC, the right hero dies; else if the right hero is an NPC,
			// the left hero dies; otherwise the hero that acted second dies.
			if (actLose)
			{
				if (LeftHero.isNpc)
				{
					RightHero.Hurt(Int32.MaxValue);
				}
				else if (RightHero.isNpc)
				{
					LeftHero.Hurt(Int32.MaxValue);
				}
				else
				{
					//秒杀actor
					secondHero.Hurt(Int32.MaxValue);
				}
			}

			// Returns 1 if the left hero survived, otherwise 2.
			return LeftHero.alive ? 1 : 2;
		}

		void RunRound(BattleHeroData firstHero, BattleHeroData secondHero)
		{
			if (firstHero.alive && secondHero.alive)
			{
				HeroAction(firstHero, secondHero);
			}
			report.AddSpliter();
			
			// Rechecked because the first action may have killed either hero.
			if (firstHero.alive && secondHero.alive)
			{
				HeroAction(secondHero, firstHero);
			}
			report.AddSpliter();
			
			DealBuff();
			report.AddSpliter();
		}

		/// <summary>
		/// Advances all buffs by one round, and each buff that UpdataAllBuff returns gets a removal
		/// entry written to the report.
		/// </summary>
		private void DealBuff()
		{
			List<Buff> diffBuff = buffmgr.UpdataAllBuff(1);
			for (int i = 0; i < diffBuff.Count; ++i)
			{
				RemoveBuff((BattleHeroData)diffBuff[i].owner, diffBuff[i].info.id);
			}
		}

        void HeroAction(BattleHeroData me, BattleHeroData enemy)
        {
            // A hero that can use a skill pays skillcost_1, gains skillenergyadd and fires skill1.
            // skill2 and then skill3 follow only while both heroes are alive and each Canskill
            // flag holds. Otherwise the hero makes a normal attack.
            if (me.canskill)
            {
				//消耗技能能量
				report.Skill(me.camp, me.skillid_1, me.id, 1, me, enemy);
                LoseEnergy(me, me.skillcost_1, 1);
                //技能增加能量
                EarnEnergy(me, me.skillenergyadd, 1);
                me.skill1.Fire(me, enemy, this);

				if (!me.alive || !enemy.alive){
					return;
				}
				
				//发动小技和免技
				if (me.Canskill2)
				{
					report.AddSpliter();
					report.Skill(me.camp, me.skillid_2, me.id, 2, me, enemy);
					me.skill2.Fire(me, enemy, this);

					if (!me.alive || !enemy.alive){
						return;
					}

					if (me.Canskill3)
					{
						report.AddSpliter();
						report.Skill(me.camp, me.skillid_3, me.id, 3, me, enemy);
						me.skill3.Fire(me, enemy, this);
					}
				}

            }
            else
            {
                report.Attack(me.camp, me.id, me, enemy);
                // The damage is rolled before the miss and against checks, so a missed attack
                // still uses the random roll.
                int damage = BattleCalc.ADamageCalc(me, enemy, this);  //普通攻击
				
				if (!IsMiss(enemy) && !IsAgainst(enemy))
				{
					// On a hit, the attacker gains 100 energy plus attackenergyadd and the target
					// gains 25 energy plus hurtenergyadd. The target's gain is skipped if the hit
					// killed it, because EarnEnergy ignores dead heroes.
					Hurt(enemy, 1, 0, damage);
                    //回复技能点   
                    EarnEnergy(me, 100, 1);
                    EarnEnergy(me, me.attackenergyadd, 1);
                    EarnEnergy(enemy, 25, 1);
					EarnEnergy(enemy, enemy.hurtenergyadd, 1);
                }
            }
        }

        /// <summary>
        /// 检测战斗是否结束
        /// </summary>
        /// <returns></returns>
        int CheckWinner(List<BattleHeroData> LstLeftHero, List<BattleHeroData> LstRightHero)
		{
			bool isWin = true;
			for (int i = 0; i < LstRightHero.Count; ++i)
			{
				if (LstRightHero[i].alive)
				{
					isWin = false;
					break;
				}
			}
			
			if (isWin)
			{
				return 1;
			}
			
			isWin = true;
			for (int i = 0; i < LstLeftHero.Count; ++i)
			{
				if (LstLeftHero[i].alive)
				{
					isWin = false;
					break;
				}
			}
			
			if (isWin)
			{
				return 2;
			}
			return 0;
		}

        /// <summary>
        /// Returns the first living hero in list order, or null if none is alive.
        /// </summary>
        BattleHeroData GetAliveHero(List<BattleHeroData> lst)
        {
            for (int i = 0; i < lst.Count; ++i)
            {
                if (lst[i].alive)
                {
                    return lst[i];
                }
            }
            return null;
        }

		/// <summary>
		/// 被抗
		/// </summary>
		/// <param name="acceptor"></param>
		/// <returns></returns>
        bool IsAgainst(BattleHeroData acceptor)
		{
			return false;
		}
		/// <summary>
		/// 闪避
		/// </summary>
		/// <param name="acceptor"></param>
		/// <returns></returns>
        bool IsMiss(BattleHeroData acceptor)
		{
			return false;
		}

		/// <summary>
		/// Skill damage for null or dead targets is ignored. It is reported with src 2, while
		/// normal attacks pass src 1 through Hurt.
		/// </summary>
		public void SkillDamage(BattleHeroData hero, int dmgtype, int dmg, bool CanMiss)
		{
			if (hero == null || !hero.alive)
            {
				return;
            }
			if (CanMiss && IsMiss(hero))
			{
				return;
			}
			if (!IsAgainst(hero))
			{
				Hurt(hero,2,dmgtype,dmg);
			}
		}

		public void Hurt(BattleHeroData hero, int src, int dmgtype, int dmg)
        {
			if (!hero.alive)
            {
				return;
            }
			hero.Hurt(dmg);
			report.Hurt(hero.camp,src,dmgtype,dmg);
		}

		#region IBattle接口
		/// <summary>
		/// The buff is always handed to buffmgr.AddBuff even when its config is missing, and it is
		/// reported only when AddBuff returns a buff.
		/// </summary>
		public void AddBuff(BattleHeroData hero, int buffID)
		{
			BuffInfo info = ConfigMgr.Instance.GetBuffInfo(buffID);
			if (info == null)
			{
				new System.Exception(string.Format(LanguageMgr.Instance.GetText("BATTLE_379", "找不到BuffID={0}"), buffID));
			}
			Buff buff = buffmgr.AddBuff(buffID,null, hero);
			if(buff != null)
			{
				report.AddBuff(hero.camp,buffID,buff.multiple, buff.round);
			}
		}
		public void RemoveBuff(BattleHeroData hero, int buffID, bool playonly = true)
		{
			report.RemoveBuff(hero.camp, buffID);
			
		}
		public void ClearBuff(BattleHeroData hero)
		{
			buffmgr.RemoveBuff(hero);
		}
		/// <summary>
		/// 回复生命值
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="heal"></param>
		/// <returns></returns>
		public void Heal(BattleHeroData hero, int heal, int src)
		{
			if (!hero.alive)
            {
				return;
            }
			hero.Heal(heal);
			report.Heal(hero.camp,heal,src);
		}
		/// <summary>
		/// 损失能量
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="val"></param>
		public void LoseEnergy(BattleHeroData hero, int val, int auto = 0)
		{
			if (!hero.alive)
            {
				return;
            }
			
			// An energy change is reported only when the hero's own LoseEnergy or AddEnergy
			// returns true.
			if(hero.LoseEnergy(val))
            {
				report.EnergyChanged(hero.camp, hero.energy, val, auto);
            }
		}
		/// <summary>
		/// 增加能量
		/// </summary>
		/// <param name="hero"></param>
		public void EarnEnergy(BattleHeroData hero, int val, int auto = 0)
		{
			if (!hero.alive)
            {
				return;
            }
			if (hero.AddEnergy(val))
            {
				report.EnergyChanged(hero.camp, hero.energy, val, auto);
            }
		}
		/// <summary>
		/// 战斗单位身上是否有某类型buff
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="bufftypeid"></param>
		/// <returns></returns>
		public bool HasBuff(BattleHeroData hero, int bufftypeid)
		{
			List<Buff> lst = buffmgr.GetBuffByType(hero, bufftypeid);
			if (lst == null || lst.Count == 0)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 获取某buff剩余次数
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="bufftypeid"></param>
		/// <returns></returns>
		public int GetBuffTimes(BattleHeroData hero, int bufftypeid)
		{
			// Returns the multiple of the first buff of the given type, or 0 if the hero has no
			// buff of that type.
			List<Buff> lst = buffmgr.GetBuffByType(hero, bufftypeid);
			if (lst != null && lst.Count > 0)
			{
				return lst[0].multiple;
			}
			return 0;
		}
		/// <summary>
		/// 持有者的属性变化
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public DeltaData GetAttribAdjust(BattleHeroData hero, string key)
		{
            return buffmgr.GetBuffAttribts(hero, key);
        }

        public List<Buff> GetBuffList(BattleHeroData hero)
        {
            return buffmgr.GetOwnerAllBuffs(hero);
        }
		#endregion
	}
}
