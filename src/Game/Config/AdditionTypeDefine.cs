/*
 * Addition type codes Self 0, Enemy 1 and Difference 2, held as const ints.
 */
namespace Game.Config
{
	public static class AdditionTypeDefine
	{
		public const int Self = 0;
		public const int Enemy = 1;
		public const int Difference = 2;
	}
}
