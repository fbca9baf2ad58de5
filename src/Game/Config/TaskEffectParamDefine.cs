/*
 * Task effect parameter codes run without gaps from MainStage 1 to FightTower 17, then continue
 * with Age 32 and SectionCompleted 40.
 */
namespace Game.Config
{
	public static class TaskEffectParamDefine
	{
		public const int MainStage = 1;
		public const int Tower = 2;
		public const int Money = 3;
		public const int SectExp = 4;
		public const int HeroCount = 5;
		public const int EliteHeroCount = 6;
		public const int HeroLevel = 7;
		public const int HeroLevelCount = 8;
		public const int GetAFK = 9;
		public const int FightMainLevel = 10;
		public const int HeroUpLevel = 11;
		public const int EquipEnhance = 12;
		public const int ShareSlogan = 13;
		public const int LotteryHero = 14;
		public const int HeroUpgrade = 15;
		public const int BuySomeThing = 16;
		public const int FightTower = 17;
		/// <summary>
		/// No member holds the values from 18 to 31 or from 33 to 39, so an int in those ranges
		/// matches none of these constants.
		/// </summary>
		public const int Age = 32;
		public const int SectionCompleted = 40;
	}
}
