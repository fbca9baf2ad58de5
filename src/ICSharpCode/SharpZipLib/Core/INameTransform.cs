/*
 * Maps file names and directory names to new names, one method for each kind.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public interface INameTransform
	{
		string TransformFile(string name);
		string TransformDirectory(string name);
	}
}
