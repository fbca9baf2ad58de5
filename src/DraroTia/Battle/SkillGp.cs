/*
 * Implements a set of battle skills, each a BattleSkill subclass whose RunSkill override turns the
 * caster (me), the target (enemy) and the IBattle context into effects. The usual path picks a
 * percent multiplier, where 100 is a plain hit, and passes it to the inherited DamageCalc or
 * HealCalc. The resulting number then goes to IBattle.SkillDamage, Heal or the energy calls. Many
 * classes first call a private SetParams that maps info.grade to a ratio field through a switch; a
 * grade missing from that switch leaves ratio at its prior value, which is 0 on a fresh instance.
 * Counter skills keep per-instance call counts that pick which call in a cycle hits hard.
 */
using System;
using System.Collections.Generic;
using Swift;

namespace DraroTia.Battle
{
	///<summary>
	///4格革制攻六连击
	///共攻击5次，首次造成325%。余下4次攻击均造成100%
	///</summary>
	public class SkillGp1118 : BattleSkill
	{
		public SkillGp1118(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			int real_damage = 0;   //实际对目标造成的伤害
			// attack_num includes the opening hit, so only attack_num - 1 hits use the plain 100%
			// value.
			int attack_num = 5;

			//每次攻击100%
			int damage = DamageCalc(me, enemy, 0, 100);
			// The 100% value is computed once and multiplied, so all four follow-up hits share one
			// figure; for example a 100% result of 80 gives 80 * 4 = 320 before the opener is
			// added.
			real_damage = damage * (attack_num - 1);


			//首次攻击325%
			damage = DamageCalc(me, enemy, -1, 100 + 5 * 45);
			real_damage += damage;

			// The whole sum of opener plus follow-ups goes to SkillDamage in one call, with a
			// constant false as the last argument rather than the info.ignore_dodge test most
			// other skills pass.
			Ibat.SkillDamage(enemy, info.damage_type, real_damage, false);
		}
	}


	///<summary>
	///4格革制乱击
	///10秒后，造成100%伤害，并回复该伤害65%（80%）的生命值。
	///</summary>
	public class SkillGp1120 : BattleSkill
	{
		/// <summary>
		/// Percent of the dealt damage returned as healing; SetParams fills it on every run.
		/// </summary>
		private int ratio;

		public SkillGp1120(int sid) : base(sid)
		{

		}

		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			// SetParams must run before the heal reads ratio; grades other than 4, 7 and 9 leave
			// ratio unchanged.
			SetParams();

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

			//吸血
			int heal = (int)Math.Round(damage * ratio / 100f);
			Ibat.Heal(me, heal, 2);

		}

		private void SetParams()
		{
			switch (info.grade)
			{
				case 4:
					ratio = 65;
					break;
				case 7:
					ratio = 80;
					break;
				case 9:
					ratio = 80;
					break;
			}
		}
	}


	////<summary>
	///4格革制猛冲
	///10秒后，造成100%伤害。有99%几率，造成额外50%。
	///</summary>
	public class SkillGp1122 : BattleSkill
	{
		/// <summary>
		/// Chance threshold compared with the random roll in RunSkill; only grades 8 and 9 assign
		/// it, both to 99.
		/// </summary>
		private int ratio;

		public SkillGp1122(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();
			int damage = 0;
			// A roll from RandomRange(1, 101) at or below ratio takes the 150% branch, so a larger
			// ratio makes the bonus more frequent; any other roll gives the plain 100%.
			if (RandomUtil.Instance.RandomRange(1, 101) <= ratio)
			{
				damage = DamageCalc(me, enemy, -1, 100 + 50);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}

		private void SetParams()
		{
			switch (info.grade)
			{
				case 8:
					ratio = 99;
					break;
				case 9:
					ratio = 99;
					break;
			}
		}

	}

	////<summary>
	///4格革制强制
	///10秒后，连续攻击14次，第1次造成235%伤害。其余13次造成100%。
	///</summary>
	public class SkillGp1123 : BattleSkill
	{
		public SkillGp1123(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			int real_damage = 0;   //实际对目标造成的伤害
			// As in SkillGp1118, attack_num includes the opener, so 13 hits share the plain 100%
			// value.
			int attack_num = 14;

			//每次攻击100%
			int damage = DamageCalc(me, enemy, 0, 100);
			// Computed once and multiplied by 13; a 100% result of 50 contributes 650.
			real_damage = damage * (attack_num - 1);


			//首次攻击235%
			damage = DamageCalc(me, enemy, -1, 100 + 135);
			real_damage += damage;

			// One SkillDamage call carries the full 14-hit total, again with a constant false as
			// the last argument.
			Ibat.SkillDamage(enemy, info.damage_type, real_damage, false);

		}
	}


	////<summary>
	///4格革制特攻
	///10秒后，每有一个增益效果，造成48%（X级数）伤害。猎犬的效果例外。
	///</summary>
	public class SkillGp1124 : BattleSkill
	{
		/// <summary>
		/// Percent added per unit of buff multiple; grades 5, 6 and 7 give 48, 50 and 52.
		/// </summary>
		private int ratio;

		public SkillGp1124(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			// The buffs counted belong to the enemy; the list must not be null because its Count
			// is read directly, and an empty list leaves num at 0.
			List<Buff> list = Ibat.GetBuffList(enemy);
			int num = 0;//倍率的个数和 
			for (int i = 0; i < list.Count; i++)
			{
				// Each buff adds its multiple rather than 1, so a buff with multiple 3 counts
				// three times.
				num += list[i].multiple;
			}

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100 + num * ratio);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

		}

		private void SetParams()
		{

			switch (info.grade)
			{
				case 5:
					ratio = 48;
					break;
				case 6:
					ratio = 48 + 2;
					break;
				case 7:
					ratio = 48 + 4;
					break;

			}
		}
	}

	////<summary>
	///4格革制生还
	///10秒后，每有一个增益效果，回复58%（60%）自身生命值，猎犬的效果例外。
	///</summary>
	public class SkillGp1125 : BattleSkill
	{
		/// <summary>
		/// Percent of healing added per unit of buff multiple; grades 5 and 7 give 58, grade 6
		/// gives 60.
		/// </summary>
		private int ratio;

		public SkillGp1125(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			// The count comes from the enemy's buffs while the heal is applied to me.
			List<Buff> list = Ibat.GetBuffList(enemy);
			int num = 0;//倍率的个数和 
			for (int i = 0; i < list.Count; i++)
			{
				num += list[i].multiple;
			}

			//生还
			int heal = HealCalc(me, enemy, 100 + num * ratio);
			Ibat.Heal(me, heal, 2);

		}

		private void SetParams()
		{

			switch (info.grade)
			{
				case 5:
					ratio = 58;
					break;
				case 6:
					ratio = 58 + 2;
					break;
				case 7:
					ratio = 58;
					break;

			}
		}
	}

	///<summary>
	///4格革制逆袭
	///10秒后，每有一个增益效果，回复200%（225%）的伤害给自身，猎犬的效果例外。
	///</summary>
	public class SkillGp1126 : BattleSkill
	{
		/// <summary>
		/// Per-unit heal percent: 200 at grade 5, 225 at grade 6.
		/// </summary>
		private int ratio;

		public SkillGp1126(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			List<Buff> list = Ibat.GetBuffList(enemy);
			int num = 0;//倍率的个数和 
			for (int i = 0; i < list.Count; i++)
			{
				num += list[i].multiple;
			}

			//逆袭
			int heal = HealCalc(me, enemy, 100 + num * ratio);
			Ibat.Heal(me, heal, 2);

		}

		private void SetParams()
		{

			switch (info.grade)
			{
				case 5:
					ratio = 200;
					break;
				case 6:
					ratio = 225;
					break;

			}
		}
	}

	///<summary>
	///4格革制怒攻
	///10秒后，每有一个增益效果，造成46%（48%+2级数%）伤害。猎犬的效果例外。
	///</summary>
	public class SkillGp1127 : BattleSkill
	{
		/// <summary>
		/// Per-unit damage percent, rising from 46 at grade 4 to 60 at grade 9.
		/// </summary>
		private int ratio;

		public SkillGp1127(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			List<Buff> list = Ibat.GetBuffList(enemy);
			int num = 0;//倍率的个数和 
			for (int i = 0; i < list.Count; i++)
			{
				num += list[i].multiple;
			}

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100 + num * ratio);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

		}

		private void SetParams()
		{

			switch (info.grade)
			{
				case 4:
					ratio = 46;
					break;
				case 5:
					ratio = 48;
					break;
				case 6:
					ratio = 50;
					break;
				case 7:
					ratio = 52;
					break;
				case 8:
					ratio = 55;
					break;
				case 9:
					ratio = 60;
					break;

			}
		}
	}

	///<summary>
	///4格革制复仇
	///10秒后，每有一个增益效果，造成225%伤害。猎犬的效果例外。
	///</summary>
	public class SkillGp1128 : BattleSkill
	{
		/// <summary>
		/// Only grade 6 sets this, to 225.
		/// </summary>
		private int ratio;

		public SkillGp1128(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			List<Buff> list = Ibat.GetBuffList(enemy);
			int num = 0;//倍率的个数和 
			for (int i = 0; i < list.Count; i++)
			{
				num += list[i].multiple;
			}

			//复仇
			int damage = DamageCalc(me, enemy, -1, 100 + num * ratio);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}

		private void SetParams()
		{

			switch (info.grade)
			{
				case 6:
					ratio = 225;
					break;
			}
		}
	}


	///<summary>
	///2格爆击
	///10秒后，造成100%伤害。
	///</summary>
	public class SkillGp1129 : BattleSkill
	{
		public SkillGp1129(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			// Plain 100% hit; the last argument is true only when info.ignore_dodge equals 0.
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}
	}


	///<summary>
	///3格献身
	///10秒后，攻击猎犬，造成150%伤害
	///</summary>
	public class SkillGp1130 : BattleSkill
	{
		public SkillGp1130(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			int damage = 0;
			// Any one of the three buff ids on the enemy is enough; holding several still gives
			// one 150% hit, not a stacked bonus.
			if (Ibat.HasBuff(enemy, 1053) ||    //他的三个类型猎犬 
				Ibat.HasBuff(enemy, 1054) ||
				Ibat.HasBuff(enemy, 1055))
			{
				damage = DamageCalc(me, enemy, -1, 100 + 50);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}
	}

	///<summary>
	///2格暴击
	///每第5次攻击暴击，造成400%伤害
	///</summary>
	public class SkillGp13 : BattleSkill
	{
		/// <summary>
		/// Counts RunSkill calls on this instance; nothing in this class resets it, so the cycle
		/// runs across the instance's whole lifetime.
		/// </summary>
		private int count;

		public SkillGp13(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			count += 1;

			int damage = 0;
			// count % 5 is 0 on calls 5, 10 and 15, so those take the 400% branch while calls 1 to
			// 4 give 100%. The trailing 0 or 1 passed to DamageCalc also differs between the
			// branches.
			if ((count % 5) > 0)
			{
				//普通伤害
				damage = DamageCalc(me, enemy, -1, 100, 0);
			}
			else
			{
				//暴击 4倍伤害
				damage = DamageCalc(me, enemy, -1, 100 * 4, 1);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}
	}

	////<summary>
	///4格革制魔恋
	///10秒后，对敌造成60%（或+5级数%）伤害，并回复该伤害的相同数值。
	///</summary>
	public class SkillGp17 : BattleSkill
	{
		/// <summary>
		/// Lifesteal percent, filled by SetParams.
		/// </summary>
		private int ratio;

		public SkillGp17(int sid) : base(sid)
		{

		}

		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

			//吸血
			int heal = (int)Math.Round(damage * ratio / 100f);
			Ibat.Heal(me, heal, 2);
		}


		/// <summary>
		/// Grades 1 to 19 add grade - 1 to 60, so grade 19 gives 78; from grade 20 the step is 2,
		/// giving 60 + 2 * (grade - 10), so grade 20 is 80 and grade 30 is 100. Grades outside 1 to
		/// 30 leave ratio unchanged.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 60;
					break;
				case 2:
					ratio = 60 + 1 * 1;
					break;
				case 3:
					ratio = 60 + 2 * 1;
					break;
				case 4:
					ratio = 60 + 3 * 1;
					break;
				case 5:
					ratio = 60 + 4 * 1;
					break;
				case 6:
					ratio = 60 + 5 * 1;
					break;
				case 7:
					ratio = 60 + 6 * 1;
					break;
				case 8:
					ratio = 60 + 7 * 1;
					break;
				case 9:
					ratio = 60 + 8 * 1;
					break;
				case 10:
					ratio = 60 + 9 * 1;
					break;
				case 11:
					ratio = 60 + 10 * 1;
					break;
				case 12:
					ratio = 60 + 11 * 1;
					break;
				case 13:
					ratio = 60 + 12 * 1;
					break;
				case 14:
					ratio = 60 + 13 * 1;
					break;
				case 15:
					ratio = 60 + 14 * 1;
					break;
				case 16:
					ratio = 60 + 15 * 1;
					break;
				case 17:
					ratio = 60 + 16 * 1;
					break;
				case 18:
					ratio = 60 + 17 * 1;
					break;
				case 19:
					ratio = 60 + 18 * 1;
					break;
				case 20:
					ratio = 60 + 20;
					break;
				case 21:
					ratio = 60 + 22;
					break;
				case 22:
					ratio = 60 + 24;
					break;
				case 23:
					ratio = 60 + 26;
					break;
				case 24:
					ratio = 60 + 28;
					break;
				case 25:
					ratio = 60 + 30;
					break;
				case 26:
					ratio = 60 + 32;
					break;
				case 27:
					ratio = 60 + 34;
					break;
				case 28:
					ratio = 60 + 36;
					break;
				case 29:
					ratio = 60 + 38;
					break;
				case 30:
					ratio = 60 + 40;
					break;
			}
		}
	}

	////<summary>
	///4格革制超载
	///敌人信用点大于500时，偷取9%（X级数）信用点。
	///</summary>
	public class SkillGp18 : BattleSkill
	{
		/// <summary>
		/// Percent of the enemy's energy taken, 9 to 18 depending on grade.
		/// </summary>
		private int ratio;

		public SkillGp18(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();
			// The test is inclusive, so exactly 500 energy already triggers the steal; below it
			// the skill only deals damage.
			if (enemy.energy >= 500)//对方信用点
			{
				// With 800 energy at grade 5 (ratio 11), 8800 / 100 gives 88, removed from the
				// enemy and then added to me. LoseEnergy's outcome is not read back; me gains the
				// computed num.
				int num = (int)Math.Round(enemy.energy * ratio / 100f);
				//减少
				Ibat.LoseEnergy(enemy, num, 0);

				//自己加
				Ibat.EarnEnergy(me, num, 0);
			}

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}


		/// <summary>
		/// ratio equals 9 + (grade - 1) / 2 in integer division: grades 1 and 2 give 9, grades 3
		/// and 4 give 10, up to 18 for grades 19 and 20.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 9;
					break;
				case 2:
					ratio = 9 + 0 * 1;
					break;
				case 3:
					ratio = 9 + 1 * 1;
					break;
				case 4:
					ratio = 9 + 1 * 1;
					break;
				case 5:
					ratio = 9 + 2 * 1;
					break;
				case 6:
					ratio = 9 + 2 * 1;
					break;
				case 7:
					ratio = 9 + 3 * 1;
					break;
				case 8:
					ratio = 9 + 3 * 1;
					break;
				case 9:
					ratio = 9 + 4 * 1;
					break;
				case 10:
					ratio = 9 + 4 * 1;
					break;
				case 11:
					ratio = 9 + 5 * 1;
					break;
				case 12:
					ratio = 9 + 5 * 1;
					break;
				case 13:
					ratio = 9 + 6 * 1;
					break;
				case 14:
					ratio = 9 + 6 * 1;
					break;
				case 15:
					ratio = 9 + 7 * 1;
					break;
				case 16:
					ratio = 9 + 7 * 1;
					break;
				case 17:
					ratio = 9 + 8 * 1;
					break;
				case 18:
					ratio = 9 + 8 * 1;
					break;
				case 19:
					ratio = 9 + 9 * 1;
					break;
				case 20:
					ratio = 9 + 9 * 1;
					break;
			}
		}
	}

	////<summary>
	///4格束地猛虎
	///敌人信用点小于300时，偷取60%（X级数）信用点。
	///</summary>
	public class SkillGp21 : BattleSkill
	{
		/// <summary>
		/// Percent of the enemy's energy taken, from 60 at grade 1 up to 95 at grade 20.
		/// </summary>
		private int ratio;

		public SkillGp21(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();
			// Inclusive bound: 300 energy still qualifies. An enemy at 0 energy qualifies too,
			// giving num 0 and zero-value energy calls.
			if (enemy.energy <= 300)//对方信用点
			{
				// Grade 20 at 300 energy moves 300 * 95 / 100 = 285 from the enemy to me.
				int num = (int)Math.Round(enemy.energy * ratio / 100f);
				//减少
				Ibat.LoseEnergy(enemy, num, 0);

				//自己加
				Ibat.EarnEnergy(me, num, 0);
			}

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}


		/// <summary>
		/// Steps of 1 up to grade 4 (63), then 2 per grade: for grade 4 and above ratio equals 60 +
		/// 2 * grade - 5, so grade 10 gives 75.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 60;
					break;
				case 2:
					ratio = 60 + 1 * 1;
					break;
				case 3:
					ratio = 60 + 2 * 1;
					break;
				case 4:
					ratio = 60 + 3 * 1;
					break;
				case 5:
					ratio = 60 + 5 * 1;
					break;
				case 6:
					ratio = 60 + 7 * 1;
					break;
				case 7:
					ratio = 60 + 9 * 1;
					break;
				case 8:
					ratio = 60 + 11 * 1;
					break;
				case 9:
					ratio = 60 + 13 * 1;
					break;
				case 10:
					ratio = 60 + 15 * 1;
					break;
				case 11:
					ratio = 60 + 17 * 1;
					break;
				case 12:
					ratio = 60 + 19 * 1;
					break;
				case 13:
					ratio = 60 + 21 * 1;
					break;
				case 14:
					ratio = 60 + 23 * 1;
					break;
				case 15:
					ratio = 60 + 25 * 1;
					break;
				case 16:
					ratio = 60 + 27 * 1;
					break;
				case 17:
					ratio = 60 + 29 * 1;
					break;
				case 18:
					ratio = 60 + 31 * 1;
					break;
				case 19:
					ratio = 60 + 33 * 1;
					break;
				case 20:
					ratio = 60 + 35 * 1;
					break;

			}
		}
	}


	///<summary>
	///4格束地加农炮
	///10秒后，造成100%伤害，敌人有12号效果时额外造成120%（X级数%）伤害。
	///</summary>
	public class SkillGp22 : BattleSkill
	{
		/// <summary>
		/// Extra percent added when the enemy carries buff 12.
		/// </summary>
		private int ratio;

		public SkillGp22(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			//伤害
			int damage = 0;
			// Without buff 12 the hit is a plain 100%; with it, grade 1 gives 100 + 120 = 220.
			if (Ibat.HasBuff(enemy, 12))
			{
				damage = DamageCalc(me, enemy, -1, 100 + ratio);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

		}

		/// <summary>
		/// Grades 1 to 9 add grade - 1 to 120; from grade 10 the step is 2, ratio = 120 + 2 *
		/// (grade - 5), so grade 10 gives 130 and grade 25 gives 160.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 120;
					break;
				case 2:
					ratio = 120 + 1 * 1;
					break;
				case 3:
					ratio = 120 + 2 * 1;
					break;
				case 4:
					ratio = 120 + 3 * 1;
					break;
				case 5:
					ratio = 120 + 4 * 1;
					break;
				case 6:
					ratio = 120 + 5 * 1;
					break;
				case 7:
					ratio = 120 + 6 * 1;
					break;
				case 8:
					ratio = 120 + 7 * 1;
					break;
				case 9:
					ratio = 120 + 8 * 1;
					break;
				case 10:
					ratio = 120 + 10 * 1;
					break;
				case 11:
					ratio = 120 + 12 * 1;
					break;
				case 12:
					ratio = 120 + 14 * 1;
					break;
				case 13:
					ratio = 120 + 16 * 1;
					break;
				case 14:
					ratio = 120 + 18 * 1;
					break;
				case 15:
					ratio = 120 + 20 * 1;
					break;
				case 16:
					ratio = 120 + 22 * 1;
					break;
				case 17:
					ratio = 120 + 24 * 1;
					break;
				case 18:
					ratio = 120 + 26 * 1;
					break;
				case 19:
					ratio = 120 + 28 * 1;
					break;
				case 20:
					ratio = 120 + 30 * 1;
					break;
				case 21:
					ratio = 120 + 32 * 1;
					break;
				case 22:
					ratio = 120 + 34 * 1;
					break;
				case 23:
					ratio = 120 + 36 * 1;
					break;
				case 24:
					ratio = 120 + 38 * 1;
					break;
				case 25:
					ratio = 120 + 40 * 1;
					break;
			}
		}
	}

	////<summary>
	///4格神獒天狼
	///10秒后，50%（70%+0.1X）概率造成2.0倍伤害。
	///</summary>
	public class SkillGp24 : BattleSkill
	{
		/// <summary>
		/// Chance threshold for the strong hit.
		/// </summary>
		private int ratio;

		public SkillGp24(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();


			// The strong-hit multiplier depends on grade: 250 at grade 20 and 200 otherwise. The
			// chance comes separately from ratio.
			int nSkillRatio = info.grade == 20 ? 250 : 200;
			int damage = 0;
			// Grade 20 rolls against 95 and deals 250% on success; a failed roll deals 100%.
			if (RandomUtil.Instance.RandomRange(1, 101) <= ratio)
			{
				damage = DamageCalc(me, enemy, -1, nSkillRatio);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}

		/// <summary>
		/// Grades 1 to 14 give 70 + (grade - 1), ending at 83; from 15 the step is 2, so grade 15
		/// gives 85 and grade 20 gives 95.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 70;
					break;
				case 2:
					ratio = 70 + 1 * 1;
					break;
				case 3:
					ratio = 70 + 2 * 1;
					break;
				case 4:
					ratio = 70 + 3 * 1;
					break;
				case 5:
					ratio = 70 + 4 * 1;
					break;
				case 6:
					ratio = 70 + 5 * 1;
					break;
				case 7:
					ratio = 70 + 6 * 1;
					break;
				case 8:
					ratio = 70 + 7 * 1;
					break;
				case 9:
					ratio = 70 + 8 * 1;
					break;
				case 10:
					ratio = 70 + 9 * 1;
					break;
				case 11:
					ratio = 70 + 10 * 1;
					break;
				case 12:
					ratio = 70 + 11 * 1;
					break;
				case 13:
					ratio = 70 + 12 * 1;
					break;
				case 14:
					ratio = 70 + 13 * 1;
					break;
				case 15:
					ratio = 70 + 15 * 1;
					break;
				case 16:
					ratio = 70 + 17 * 1;
					break;
				case 17:
					ratio = 70 + 19 * 1;
					break;
				case 18:
					ratio = 70 + 21 * 1;
					break;
				case 19:
					ratio = 70 + 23 * 1;
					break;
				case 20:
					ratio = 70 + 25 * 1;
					break;
			}
		}
	}

	////<summary>
	///4格饿狼攻击
	///10秒后，75%（80%+0.1X）概率造成2.0倍伤害。
	///</summary>
	public class SkillGp25 : BattleSkill
	{
		/// <summary>
		/// Chance threshold; this skill keeps the strong hit fixed at 200%.
		/// </summary>
		private int ratio;

		public SkillGp25(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			int nSkillRatio = 200;
			int damage = 0;
			if (RandomUtil.Instance.RandomRange(1, 101) <= ratio)
			{
				damage = DamageCalc(me, enemy, -1, nSkillRatio);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}

		/// <summary>
		/// Grades 1 to 9 climb by 1 every two grades (80, 80, 81, 81 and on to 84); from 10 they
		/// climb 1 per grade as 80 + (grade - 5), reaching 100 at grade 25.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 80;
					break;
				case 2:
					ratio = 80 + 0 * 1;
					break;
				case 3:
					ratio = 80 + 1 * 1;
					break;
				case 4:
					ratio = 80 + 1 * 1;
					break;
				case 5:
					ratio = 80 + 2 * 1;
					break;
				case 6:
					ratio = 80 + 2 * 1;
					break;
				case 7:
					ratio = 80 + 3 * 1;
					break;
				case 8:
					ratio = 80 + 3 * 1;
					break;
				case 9:
					ratio = 80 + 4 * 1;
					break;
				case 10:
					ratio = 80 + 5 * 1;
					break;
				case 11:
					ratio = 80 + 6 * 1;
					break;
				case 12:
					ratio = 80 + 7 * 1;
					break;
				case 13:
					ratio = 80 + 8 * 1;
					break;
				case 14:
					ratio = 80 + 9 * 1;
					break;
				case 15:
					ratio = 80 + 10 * 1;
					break;
				case 16:
					ratio = 80 + 11 * 1;
					break;
				case 17:
					ratio = 80 + 12 * 1;
					break;
				case 18:
					ratio = 80 + 13 * 1;
					break;
				case 19:
					ratio = 80 + 14 * 1;
					break;
				case 20:
					ratio = 80 + 15 * 1;
					break;
				case 21:
					ratio = 80 + 16 * 1;
					break;
				case 22:
					ratio = 80 + 17 * 1;
					break;
				case 23:
					ratio = 80 + 18 * 1;
					break;
				case 24:
					ratio = 80 + 19 * 1;
					break;
				case 25:
					ratio = 80 + 20 * 1;
					break;
			}
		}
	}


	////<summary>
	///4格圣天沉雷
	///10秒后，自身17号效果达到7层时造成300%（X级数%）伤害。
	///</summary>
	public class SkillGp26 : BattleSkill
	{
		/// <summary>
		/// Multiplier used in place of 100 when the stack condition holds.
		/// </summary>
		private int ratio;

		public SkillGp26(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			int damage = 0;
			// GetBuffTimes reads buff 17 on me, not on the enemy, and seven or more stacks switch
			// to ratio. ratio replaces the base rather than adding to it, so grade 1 gives 300%,
			// not 400%.
			if (Ibat.GetBuffTimes(me, 17) >= 7)//罗塞塔
			{
				damage = DamageCalc(me, enemy, -1, ratio);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}

		/// <summary>
		/// 300 + 10 * (grade - 1) for grades 1 to 19 (480 at 19), then 20 per grade from 500 at
		/// grade 20 to 600 at grade 25.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 300;
					break;
				case 2:
					ratio = 310;
					break;
				case 3:
					ratio = 320;
					break;
				case 4:
					ratio = 330;
					break;
				case 5:
					ratio = 340;
					break;
				case 6:
					ratio = 350;
					break;
				case 7:
					ratio = 360;
					break;
				case 8:
					ratio = 370;
					break;
				case 9:
					ratio = 380;
					break;
				case 10:
					ratio = 390;
					break;
				case 11:
					ratio = 400;
					break;
				case 12:
					ratio = 410;
					break;
				case 13:
					ratio = 420;
					break;
				case 14:
					ratio = 430;
					break;
				case 15:
					ratio = 440;
					break;
				case 16:
					ratio = 450;
					break;
				case 17:
					ratio = 460;
					break;
				case 18:
					ratio = 470;
					break;
				case 19:
					ratio = 480;
					break;
				case 20:
					ratio = 500;
					break;
				case 21:
					ratio = 520;
					break;
				case 22:
					ratio = 540;
					break;
				case 23:
					ratio = 560;
					break;
				case 24:
					ratio = 580;
					break;
				case 25:
					ratio = 600;
					break;
			}
		}
	}


	////<summary>
	///4格圣天掌雷
	///10秒后，造成100%伤害并回复该伤害50%（X级数%）的生命值。
	///</summary>
	public class SkillGp27 : BattleSkill
	{
		/// <summary>
		/// Lifesteal percent applied to the computed damage.
		/// </summary>
		private int ratio;

		public SkillGp27(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			//伤害
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

			//吸血
			int heal = (int)Math.Round(damage * ratio / 100f);
			Ibat.Heal(me, heal, 2);
		}

		/// <summary>
		/// Grades 1 to 14 give 50 + (grade - 1), up to 63; from 15 the step is 2, ratio = 50 + 2 *
		/// grade - 15, so grade 25 gives 85.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 50;
					break;
				case 2:
					ratio = 50 + 1 * 1;
					break;
				case 3:
					ratio = 50 + 2 * 1;
					break;
				case 4:
					ratio = 50 + 3 * 1;
					break;
				case 5:
					ratio = 50 + 4 * 1;
					break;
				case 6:
					ratio = 50 + 5 * 1;
					break;
				case 7:
					ratio = 50 + 6 * 1;
					break;
				case 8:
					ratio = 50 + 7 * 1;
					break;
				case 9:
					ratio = 50 + 8 * 1;
					break;
				case 10:
					ratio = 50 + 9 * 1;
					break;
				case 11:
					ratio = 50 + 10 * 1;
					break;
				case 12:
					ratio = 50 + 11 * 1;
					break;
				case 13:
					ratio = 50 + 12 * 1;
					break;
				case 14:
					ratio = 50 + 13 * 1;
					break;
				case 15:
					ratio = 50 + 15 * 1;
					break;
				case 16:
					ratio = 50 + 17 * 1;
					break;
				case 17:
					ratio = 50 + 19 * 1;
					break;
				case 18:
					ratio = 50 + 21 * 1;
					break;
				case 19:
					ratio = 50 + 23 * 1;
					break;
				case 20:
					ratio = 50 + 25 * 1;
					break;
				case 21:
					ratio = 50 + 27 * 1;
					break;
				case 22:
					ratio = 50 + 29 * 1;
					break;
				case 23:
					ratio = 50 + 31 * 1;
					break;
				case 24:
					ratio = 50 + 33 * 1;
					break;
				case 25:
					ratio = 50 + 35 * 1;
					break;
			}
		}
	}


	///<summary>
	///4格圣天爆雷
	///10秒后，造成100%伤害。
	///</summary>
	public class SkillGp28 : BattleSkill
	{
		public SkillGp28(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			int damage = DamageCalc(me, enemy, -1, 100);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}
	}

	///<summary>
	///2格连击
	///每第2次攻击造成300%伤害
	///</summary>
	public class SkillGp31 : BattleSkill
	{
		/// <summary>
		/// Call counter for this instance; its parity decides the hit type, so calls 1, 2, 3 deal
		/// 100%, 300%, 100%.
		/// </summary>
		private int count;

		public SkillGp31(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			count += 1;

			// The two branches call DamageCalc differently: the odd branch passes 0 and no
			// trailing argument, the even branch passes -1 and a trailing 1.
			int damage = 0;
			if ((count % 2) == 1)    //1,3,5 一段伤害
			{
				//普通伤害
				damage = DamageCalc(me, enemy, 0, 100);
			}
			else                            //2,4,6 三段伤害
			{
				//3倍伤害
				damage = DamageCalc(me, enemy, -1, 100 * 3, 1);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}
	}


	///<summary>
	///3格魔陆连击
	///10秒后，每第7次攻击造成150%（X级数%）伤害，余下6次攻击均造成100%伤害。
	///</summary>
	public class SkillGp33 : BattleSkill
	{
		/// <summary>
		/// Call counter; every seventh call takes the ratio branch.
		/// </summary>
		private int count;
		/// <summary>
		/// Multiplier for the seventh hit; it replaces 100 instead of adding to it.
		/// </summary>
		private int ratio;

		public SkillGp33(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();
			count += 1;

			int damage = 0;
			// Calls 7, 14 and 21 give count % 7 == 0; at grade 1 those deal 150% and the other six
			// deal 100%.
			if ((count % 7) > 0)
			{
				//普通伤害
				damage = DamageCalc(me, enemy, -1, 100);
			}
			else
			{
				//伤害
				damage = DamageCalc(me, enemy, -1, ratio);

			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}


		/// <summary>
		/// Growth speeds up: 5 per grade to 170 at grade 5, 180 at grade 6, then 20 per grade from
		/// 200 at grade 7 to 600 at grade 27, then 630, 660 and 700 for grades 28 to 30.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 150;
					break;
				case 2:
					ratio = 150 + 5 * 1;
					break;
				case 3:
					ratio = 150 + 10 * 1;
					break;
				case 4:
					ratio = 150 + 15 * 1;
					break;
				case 5:
					ratio = 150 + 20 * 1;
					break;
				case 6:
					ratio = 150 + 30 * 1;
					break;
				case 7:
					ratio = 150 + 50 * 1;
					break;
				case 8:
					ratio = 150 + 70 * 1;
					break;
				case 9:
					ratio = 150 + 90 * 1;
					break;
				case 10:
					ratio = 150 + 110 * 1;
					break;
				case 11:
					ratio = 150 + 130 * 1;
					break;
				case 12:
					ratio = 150 + 150 * 1;
					break;
				case 13:
					ratio = 150 + 170 * 1;
					break;
				case 14:
					ratio = 150 + 190 * 1;
					break;
				case 15:
					ratio = 150 + 210 * 1;
					break;
				case 16:
					ratio = 150 + 230 * 1;
					break;
				case 17:
					ratio = 150 + 250 * 1;
					break;
				case 18:
					ratio = 150 + 270 * 1;
					break;
				case 19:
					ratio = 150 + 290 * 1;
					break;
				case 20:
					ratio = 150 + 310 * 1;
					break;
				case 21:
					ratio = 150 + 330 * 1;
					break;
				case 22:
					ratio = 150 + 350 * 1;
					break;
				case 23:
					ratio = 150 + 370 * 1;
					break;
				case 24:
					ratio = 150 + 390 * 1;
					break;
				case 25:
					ratio = 150 + 410 * 1;
					break;
				case 26:
					ratio = 150 + 430 * 1;
					break;
				case 27:
					ratio = 150 + 450 * 1;
					break;
				case 28:
					ratio = 150 + 480 * 1;
					break;
				case 29:
					ratio = 150 + 510 * 1;
					break;
				case 30:
					ratio = 150 + 550 * 1;
					break;
			}
		}
	}

	////<summary>
	///4格魔狼连击
	///10秒后，每第3次攻击造成200%（X级数%）伤害，余下2次攻击均造成100%伤害。
	///</summary>
	public class SkillGp35 : BattleSkill
	{
		/// <summary>
		/// Call counter; every third call is the strong hit.
		/// </summary>
		private int count;
		/// <summary>
		/// Strong-hit multiplier, used directly rather than added to 100.
		/// </summary>
		private int ratio;

		public SkillGp35(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();
			count += 1;

			int damage = 0;
			// Calls 3, 6 and 9 take the ratio branch, which deals 430% at grade 30. The normal
			// branch passes 0 as the third DamageCalc argument, the strong branch passes -1 and a
			// trailing 1.
			if ((count % 3) > 0)
			{
				//普通伤害
				damage = DamageCalc(me, enemy, 0, 100);
			}
			else
			{
				//伤害
				damage = DamageCalc(me, enemy, -1, ratio, 1);

			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}


		/// <summary>
		/// 5 per grade from 200 to 260 at grade 13, then 10 per grade, ratio = 200 + 10 * grade -
		/// 70, up to 430 at grade 30.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 200;
					break;
				case 2:
					ratio = 200 + 5 * 1;
					break;
				case 3:
					ratio = 200 + 10 * 1;
					break;
				case 4:
					ratio = 200 + 15 * 1;
					break;
				case 5:
					ratio = 200 + 20 * 1;
					break;
				case 6:
					ratio = 200 + 25 * 1;
					break;
				case 7:
					ratio = 200 + 30 * 1;
					break;
				case 8:
					ratio = 200 + 35 * 1;
					break;
				case 9:
					ratio = 200 + 40 * 1;
					break;
				case 10:
					ratio = 200 + 45 * 1;
					break;
				case 11:
					ratio = 200 + 50 * 1;
					break;
				case 12:
					ratio = 200 + 55 * 1;
					break;
				case 13:
					ratio = 200 + 60 * 1;
					break;
				case 14:
					ratio = 200 + 70 * 1;
					break;
				case 15:
					ratio = 200 + 80 * 1;
					break;
				case 16:
					ratio = 200 + 90 * 1;
					break;
				case 17:
					ratio = 200 + 100 * 1;
					break;
				case 18:
					ratio = 200 + 110 * 1;
					break;
				case 19:
					ratio = 200 + 120 * 1;
					break;
				case 20:
					ratio = 200 + 130 * 1;
					break;
				case 21:
					ratio = 200 + 140 * 1;
					break;
				case 22:
					ratio = 200 + 150 * 1;
					break;
				case 23:
					ratio = 200 + 160 * 1;
					break;
				case 24:
					ratio = 200 + 170 * 1;
					break;
				case 25:
					ratio = 200 + 180 * 1;
					break;
				case 26:
					ratio = 200 + 190 * 1;
					break;
				case 27:
					ratio = 200 + 200 * 1;
					break;
				case 28:
					ratio = 200 + 210 * 1;
					break;
				case 29:
					ratio = 200 + 220 * 1;
					break;
				case 30:
					ratio = 200 + 230 * 1;
					break;
			}
		}
	}


	////<summary>
	///4格魔陆挑拨
	///10秒后，攻击猎犬，造成额外110%（X级数%）伤害。
	///</summary>
	public class SkillGp36 : BattleSkill
	{
		/// <summary>
		/// Extra percent added on top of 100 when the enemy has buff 21.
		/// </summary>
		private int ratio;

		public SkillGp36(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			SetParams();

			int damage = 0;

			// At grade 25 a hit on an enemy with buff 21 deals 100 + 150 = 250%.
			if (Ibat.HasBuff(enemy, 21))    //魔陆猎犬
			{
				damage = DamageCalc(me, enemy, -1, 100 + ratio);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}

			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}


		/// <summary>
		/// Same shape as SkillGp22 with base 110: +1 per grade up to 118 at grade 9, then +2 per
		/// grade, giving 120 at grade 10 and 150 at grade 25.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 110;
					break;
				case 2:
					ratio = 110 + 1 * 1;
					break;
				case 3:
					ratio = 110 + 2 * 1;
					break;
				case 4:
					ratio = 110 + 3 * 1;
					break;
				case 5:
					ratio = 110 + 4 * 1;
					break;
				case 6:
					ratio = 110 + 5 * 1;
					break;
				case 7:
					ratio = 110 + 6 * 1;
					break;
				case 8:
					ratio = 110 + 7 * 1;
					break;
				case 9:
					ratio = 110 + 8 * 1;
					break;
				case 10:
					ratio = 110 + 10 * 1;
					break;
				case 11:
					ratio = 110 + 12 * 1;
					break;
				case 12:
					ratio = 110 + 14 * 1;
					break;
				case 13:
					ratio = 110 + 16 * 1;
					break;
				case 14:
					ratio = 110 + 18 * 1;
					break;
				case 15:
					ratio = 110 + 20 * 1;
					break;
				case 16:
					ratio = 110 + 22 * 1;
					break;
				case 17:
					ratio = 110 + 24 * 1;
					break;
				case 18:
					ratio = 110 + 26 * 1;
					break;
				case 19:
					ratio = 110 + 28 * 1;
					break;
				case 20:
					ratio = 110 + 30 * 1;
					break;
				case 21:
					ratio = 110 + 32 * 1;
					break;
				case 22:
					ratio = 110 + 34 * 1;
					break;
				case 23:
					ratio = 110 + 36 * 1;
					break;
				case 24:
					ratio = 110 + 38 * 1;
					break;
				case 25:
					ratio = 110 + 40 * 1;
					break;
			}
		}
	}

	////<summary>
	///4格魔陆碎甲
	///10秒后，消耗自身35%生命值，造成100%伤害加上该生命值200%（X级数%）的伤害。
	///</summary>
	public class SkillGp37 : BattleSkill
	{
		/// <summary>
		/// Percent of the spent health turned into extra damage.
		/// </summary>
		private int ratio;

		public SkillGp37(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{

			SetParams();
			// The cost is 35% of me.hp as read before anything is subtracted: 1000 hp gives 350.
			int hp = (int)Math.Round(me.hp * 35f / 100f);        //自身生命值35%
			// Extra damage from the cost; at grade 1 (ratio 200) a cost of 350 adds 700. hp *
			// ratio is an int product before the float division.
			int a = (int)Math.Round(hp * ratio / 100f);
			// The extra amount is added after DamageCalc returns, so DamageCalc does not scale it.
			int damage = DamageCalc(me, enemy, -1, 100, -1, 0) + a;
			// The sum passes through BattleCalc.DamagePress_Int with me, and that return value is
			// what the enemy receives.
			damage = BattleCalc.DamagePress_Int(me, damage);
			// The health cost is applied to me through SkillDamage before the enemy is hit, with
			// the same damage type and the same last-argument test as the attack.
			Ibat.SkillDamage(me, info.damage_type, hp, info.ignore_dodge == 0);
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);

		}

		/// <summary>
		/// Same table as SkillGp35: 5 per grade up to 260 at grade 13, then 10 per grade up to 430
		/// at grade 30.
		/// </summary>
		private void SetParams()
		{
			switch (info.grade)
			{
				case 1:
					ratio = 200;
					break;
				case 2:
					ratio = 200 + 5 * 1;
					break;
				case 3:
					ratio = 200 + 10 * 1;
					break;
				case 4:
					ratio = 200 + 15 * 1;
					break;
				case 5:
					ratio = 200 + 20 * 1;
					break;
				case 6:
					ratio = 200 + 25 * 1;
					break;
				case 7:
					ratio = 200 + 30 * 1;
					break;
				case 8:
					ratio = 200 + 35 * 1;
					break;
				case 9:
					ratio = 200 + 40 * 1;
					break;
				case 10:
					ratio = 200 + 45 * 1;
					break;
				case 11:
					ratio = 200 + 50 * 1;
					break;
				case 12:
					ratio = 200 + 55 * 1;
					break;
				case 13:
					ratio = 200 + 60 * 1;
					break;
				case 14:
					ratio = 200 + 70 * 1;
					break;
				case 15:
					ratio = 200 + 80 * 1;
					break;
				case 16:
					ratio = 200 + 90 * 1;
					break;
				case 17:
					ratio = 200 + 100 * 1;
					break;
				case 18:
					ratio = 200 + 110 * 1;
					break;
				case 19:
					ratio = 200 + 120 * 1;
					break;
				case 20:
					ratio = 200 + 130 * 1;
					break;
				case 21:
					ratio = 200 + 140 * 1;
					break;
				case 22:
					ratio = 200 + 150 * 1;
					break;
				case 23:
					ratio = 200 + 160 * 1;
					break;
				case 24:
					ratio = 200 + 170 * 1;
					break;
				case 25:
					ratio = 200 + 180 * 1;
					break;
				case 26:
					ratio = 200 + 190 * 1;
					break;
				case 27:
					ratio = 200 + 200 * 1;
					break;
				case 28:
					ratio = 200 + 210 * 1;
					break;
				case 29:
					ratio = 200 + 220 * 1;
					break;
				case 30:
					ratio = 200 + 230 * 1;
					break;
			}
		}
	}


	////<summary>
	///4格魔陆瘟疫
	///10秒后，敌人信用点少于200时造成150%伤害。
	///</summary>
	public class SkillGp38 : BattleSkill
	{
		public SkillGp38(int sid) : base(sid)
		{

		}
		protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
		{
			int damage = 0;
			// Strict comparison: 199 energy gives 150%, while exactly 200 gives 100%. This skill
			// has no grade table.
			if (enemy.energy < 200)
			{
				damage = DamageCalc(me, enemy, -1, 150);
			}
			else
			{
				damage = DamageCalc(me, enemy, -1, 100);
			}
			Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
		}
	}
}
