/*
 * Pairs Reserve, which returns an int, with Unreserve, which takes an int id and bytes.
 */
namespace Swift
{
    public interface IReservableBuffer
    {
        int Reserve(int cnt);
        void Unreserve(int id, byte[] src);
    }
}
