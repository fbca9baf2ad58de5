/*
 * Objects write themselves to a writeable buffer and restore from a readable one.
 */
namespace Swift
{
    public interface ISerializable
    {
        void Serialize(IWriteableBuffer w);

        void Deserialize(IReadableBuffer r);
    }
}
