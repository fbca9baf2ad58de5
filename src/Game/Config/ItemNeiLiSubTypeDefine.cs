/*
 * Holds a single subtype code, EquipBox, whose value is 0.
 */
namespace Game.Config
{
	public static class ItemNeiLiSubTypeDefine
	{
		public const int EquipBox = 0;
	}
}
