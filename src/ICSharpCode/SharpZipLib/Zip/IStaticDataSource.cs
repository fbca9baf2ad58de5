/*
 * Supplies a single source stream and takes no entry or name.
 */
using System.IO;
namespace ICSharpCode.SharpZipLib.Zip
{
	public interface IStaticDataSource
	{
		Stream GetSource();
	}
}
