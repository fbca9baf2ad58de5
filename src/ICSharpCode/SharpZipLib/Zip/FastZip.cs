/*
 * Callback that receives a test status and a message from a zip test.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip.Compression;
namespace ICSharpCode.SharpZipLib.Zip
{
	public delegate void ZipTestResultHandler(TestStatus status, string message);
}
