/*
 * Zip test phases and strategies, Zip64 modes and compression methods, where only
 * CompressionMethod has explicit values with gaps, from Stored 0 to WinZipAES 99.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum TestOperation
	{
		Initialising,
		EntryHeader,
		EntryData,
		EntryComplete,
		MiscellaneousTests,
		Complete
	}
	public enum TestStrategy
	{
		FindFirstError,
		FindAllErrors
	}
	public enum CompressionMethod
	{
		Stored = 0,
		Deflated = 8,
		Deflate64 = 9,
		BZip2 = 11,
		WinZipAES = 99
	}
	public enum UseZip64
	{
		Off,
		On,
		Dynamic
	}
}
