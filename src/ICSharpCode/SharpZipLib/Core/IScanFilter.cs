/*
 * A single predicate that decides whether a name matches the filter.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public interface IScanFilter
	{
		bool IsMatch(string name);
	}
}
