/*
 * Level type codes 0 to 2, with the two fight kinds at 0 and 1.
 */
namespace Game.Config
{
	public static class LevelTypeDefine
	{
		public const int Fight_Boss = 0;
		public const int Fight_Normal = 1;
		public const int Dialog = 2;
	}
}
