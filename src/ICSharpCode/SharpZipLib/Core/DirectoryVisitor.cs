/*
 * Handler delegates for file-scan and directory events, each taking a sender and event args.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProcessFileHandler(object sender, ScanEventArgs e);
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}
