/*
 * Provides one process-wide object for callers to lock on together.
 */
namespace Swift
{
    public class SyncRootUtil
    {
        public static readonly object Root = new object();
    }
}
