/*
 * Switch kinds for parsing command-line options, from Simple 0 to PostChar 4.
 */
namespace SevenZip.CommandLineParser
{
	public enum SwitchType
	{
		Simple,
		PostMinus,
		LimitedPostString,
		UnLimitedPostString,
		PostChar
	}
}
