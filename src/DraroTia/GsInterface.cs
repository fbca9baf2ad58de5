/*
 * Looks up an addition by type and Dbase parameters, and defines skill slot indices S1 to S3 with
 * the values 1 to 3.
 */
using Swift.Lib;
namespace DraroTia
{
	public interface IAddition
	{
		DeltaData GetAddition(int AdditionType, Dbase Params);
	}
	public static class SkillIndexDefine
	{
		public const int S1 = 1;
		public const int S2 = 2;
		public const int S3 = 3;
	}
}
