/*
 * Fight property codes 1 to 3, with no member for 0.
 */
namespace Game.Config
{
	public static class FightPropDefine
	{
		public const int Agi = 1;
		public const int Str = 2;
		public const int Mag = 3;
	}
}
