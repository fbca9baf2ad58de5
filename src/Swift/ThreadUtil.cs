/*
 * Creates named threads with a priority but never starts them, so callers must call Start. The
 * NewBg variants mark threads as background, which do not keep the process alive; the New variants
 * make foreground threads, which do. SetBg changes this flag at any time.
 */
using System.Threading;

namespace Swift
{
    public class ThreadUtil
    {
        public static Thread NewBg(string name, ParameterizedThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            return new Thread(start) { Priority = priority, Name = name, IsBackground = true };
        }
        public static Thread NewBg(string name, ThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            return new Thread(start) { Priority = priority, Name = name, IsBackground = true };
        }

        public static Thread New(string name, ParameterizedThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            return new Thread(start) { Priority = priority, Name = name, IsBackground = false };
        }
        public static Thread New(string name, ThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            return new Thread(start) { Priority = priority, Name = name, IsBackground = false };
        }

        public static void SetBg(Thread thread, bool isBg)
        {
            thread.IsBackground = isBg;
        }
    }
}
