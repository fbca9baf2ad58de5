/*
 * Year type codes, where Round is 0 and Time is 1.
 */
namespace Game.Config
{
	public static class YearTypeDefine
	{
		public const int Round = 0;
		public const int Time = 1;
	}
}
