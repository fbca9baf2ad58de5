/*
 * Rank codes rise from Normal 1 to Myth 11, and each Plus rank is its base rank plus one, so
 * EpicPlus is 8 because Epic is 7.
 */
namespace Game.Config
{
	public static class RankDefine
	{
		public const int Normal = 1;
		public const int Excellent = 2;
		public const int Rare = 3;
		public const int RarePlus = 4;
		public const int Elite = 5;
		public const int ElitePlus = 6;
		public const int Epic = 7;
		public const int EpicPlus = 8;
		public const int Legend = 9;
		public const int LegendPlus = 10;
		public const int Myth = 11;
	}
}
