/*
 * Orders log levels by value: LOG_ALL is 1, LOG_ERROR is 6, and LOG_OFF is 0xFFFF, above all
 * others.
 */
namespace Swift
{
    /// <summary>
    /// 日志级别。级别越左越健谈。
    /// </summary>
    public enum LogLevel
    {
        LOG_ALL         = 0x000001,
        LOG_DEBUG       = 0x000002,
        LOG_INFO        = 0x000003,
        LOG_WARNING     = 0x000004,
        LOG_EXCEPTION   = 0x000005,
        LOG_ERROR       = 0x000006,
        LOG_OFF         = 0x00FFFF,
    }
}
