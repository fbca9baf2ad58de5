/*
 * Log sink with one method per severity; only LogException takes an Exception.
 */
using System;

namespace Swift
{
    public interface ILogAppend
    {
        void LogDebug(object log);

        void LogInfo(object log);

        void LogWarning(object log);

        void LogException(Exception log);

        void LogError(object log);
    }
}
