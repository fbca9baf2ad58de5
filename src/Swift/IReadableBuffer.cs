/*
 * A buffer that an ISerializable reads itself back from.
 */
namespace Swift
{
    public interface IReadableBuffer
    {
    }
}
