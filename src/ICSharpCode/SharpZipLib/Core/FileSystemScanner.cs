/*
 * Handler delegates for progress reports and completed-file events during a scan.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);
	public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
}
