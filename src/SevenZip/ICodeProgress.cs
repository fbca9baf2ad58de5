/*
 * Receives progress as two long values, an input size and an output size.
 */
namespace SevenZip
{
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}
}
