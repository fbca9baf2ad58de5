/*
 * Deflate strategies numbered Default 0, Filtered 1 and HuffmanOnly 2.
 */
namespace ICSharpCode.SharpZipLib.Zip.Compression
{
	public enum DeflateStrategy
	{
		Default,
		Filtered,
		HuffmanOnly
	}
}
