/*
 * Consumable item subtype codes 1 to 3, with no member for 0.
 */
namespace Game.Config
{
	public static class ItemConsumeSubTypeDefine
	{
		public const int Material = 1;
		public const int Box = 2;
		public const int Material_BreakOut = 3;
	}
}
