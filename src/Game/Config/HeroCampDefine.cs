/*
 * Camp codes numbered 1 to 6, so zero matches no camp here.
 */
namespace Game.Config
{
	public static class HeroCampDefine
	{
		public const int East = 1;
		public const int West = 2;
		public const int South = 3;
		public const int North = 4;
		public const int Hermit = 5;
		public const int Devil = 6;
	}
}
