/*
 * Contract for archive storage with a Safe or Direct update mode, covering temporary, final,
 * copied and direct-update streams plus an explicit Dispose.
 */
using System.IO;
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum FileUpdateMode
	{
		Safe,
		Direct
	}
	public interface IArchiveStorage
	{
		FileUpdateMode UpdateMode
		{
			get;
		}
		Stream GetTemporaryOutput();
		Stream ConvertTemporaryToFinal();
		Stream MakeTemporaryCopy(Stream stream);
		Stream OpenForDirectUpdate(Stream stream);
		void Dispose();
	}
}
