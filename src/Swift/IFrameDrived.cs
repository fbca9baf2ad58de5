/*
 * Declares one callback that receives an integer elapsed-time value.
 */
namespace Swift
{
    public interface IFrameDrived
    {
        void OnTimeElapsed(int te);
    }
}
