/*
 * Task state codes, where None is -1, then InComplete is 0, Done is 1 and Received is 2.
 */
namespace Game.Config
{
	public static class TaskStateDefine
	{
		public const int None = -1;
		public const int InComplete = 0;
		public const int Done = 1;
		public const int Received = 2;
	}
}
