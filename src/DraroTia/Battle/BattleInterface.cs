/*
 * Holds battle action codes, damage source codes, heal source codes and camp codes as const ints,
 * plus the IBattle contract, which applies damage, healing, buffs and energy changes to a
 * BattleHeroData and answers questions about its buffs.
 */
using Swift.Lib;
using System.Collections.Generic;
using DraroTia;
namespace DraroTia.Battle
{
	public static class ActionTypeDefine
	{
		public const int Spliter = 0;
		public const int A = 1;
		public const int Skill = 2;
		public const int NewBuff = 3;
		public const int RemoveBuff = 4;
		public const int ClearBuff = 5;
		public const int BuffDamage = 6;
		public const int Heal = 7;
		public const int EnergyChange = 8;
		public const int Hurt = 9;
		public const int NeiliEmpty = 10;
		/// <summary>
		/// Round jumps to 100, so the codes from 11 to 99 match no action.
		/// </summary>
		public const int Round = 100;
	}
	public static class DamageSrcTypeDefine
	{
		public const int A = 1;
		public const int Skill = 2;
		public const int Buff = 3;
	}
	/// <summary>
	/// Heal sources use the same numbers 1 to 3 as damage sources, so as plain ints the compiler
	/// cannot tell the two apart.
	/// </summary>
	public static class HealSrcTypeDefine
	{
		public const int A = 1;
		public const int Skill = 2;
		public const int Buff = 3;
	}
	public static class CampDefine
	{
		public const int None = 0;
		public const int Left = 1;
		public const int Right = 2;
	}
	public interface IBattle
	{
		void SkillDamage(BattleHeroData hero, int dmgtype, int dmg, bool CanMiss);
		void Hurt(BattleHeroData hero, int src, int dmgtype, int dmg);
		void AddBuff(BattleHeroData hero, int buffID);
		/// <summary>
		/// Optional parameter defaults, playonly true here and auto 0 below, are compiled into each
		/// call site, so callers must be rebuilt when a default changes.
		/// </summary>
		void RemoveBuff(BattleHeroData hero, int buffID, bool playonly = true);
		void ClearBuff(BattleHeroData hero);
		void Heal(BattleHeroData hero, int heal, int src);
		void LoseEnergy(BattleHeroData hero, int val, int auto = 0);
		void EarnEnergy(BattleHeroData hero, int val, int auto = 0);
		void LoseEnergy(BattleHeroData hero, int val, BATTLE_ENERGY_TYPE auto) { LoseEnergy(hero, val, (int)auto); }
		void EarnEnergy(BattleHeroData hero, int val, BATTLE_ENERGY_TYPE auto) { EarnEnergy(hero, val, (int)auto); }
		bool HasBuff(BattleHeroData hero, int bufftypeid);
		int GetBuffTimes(BattleHeroData hero, int bufftypeid);
		DeltaData GetAttribAdjust(BattleHeroData hero, string key);
		List<Buff> GetBuffList(BattleHeroData hero);
	}
}
