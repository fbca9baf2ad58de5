/*
 * A buffer that an ISerializable writes itself into.
 */
namespace Swift
{
    public interface IWriteableBuffer
    {
    }
}
