/*
 * Spirit item subtype codes, where Spirit is 0 and Skill is 1.
 */
namespace Game.Config
{
	public static class ItemSpiritSubTypeDefine
	{
		public const int Spirit = 0;
		public const int Skill = 1;
	}
}
