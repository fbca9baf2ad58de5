/*
 * Callback that receives a tar archive, one entry and a progress message.
 */
namespace ICSharpCode.SharpZipLib.Tar
{
	public delegate void ProgressMessageHandler(TarArchive archive, TarEntry entry, string message);
}
