/*
 * Rank colour codes from White 0 to Colorful 6, numbered from 0, unlike RankDefine.
 */
namespace Game.Config
{
	public static class RankTypeDefine
	{
		public const int White = 0;
		public const int Green = 1;
		public const int Blue = 2;
		public const int Purple = 3;
		public const int Orange = 4;
		public const int Red = 5;
		public const int Colorful = 6;
	}
}
