/*
 * Task category codes Daily 1, Weekly 2 and Main 3.
 */
namespace Game.Config
{
	public static class TaskTypeDefine
	{
		public const int Daily = 1;
		public const int Weekly = 2;
		public const int Main = 3;
	}
}
