/*
 * Handlers for file failures and directory failures, both receiving ScanFailureEventArgs.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);
	public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);
}
