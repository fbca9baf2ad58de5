/*
 * Implements ILogAppend by passing each log level to LogHelper.Log, with a bracketed level tag as
 * the first argument and the log object as the second.
 */
using System;
using Swift;

public class LogAppend_ToFile : ILogAppend
{
    public LogAppend_ToFile()
    {
    }

    public void LogDebug(object log)
    {
        LogHelper.Log("[Debug]",log);
    }

    public void LogError(object log)
    {
        LogHelper.Log("[Error]",log);
    }

    public void LogException(Exception log)
    {
        // An exception is flattened into its message and stack trace, joined by one space, and
        // logged with the [Ex] tag.
        string value=log.Message+" "+log.StackTrace;
        LogHelper.Log("[Ex]",value);
    }

    public void LogInfo(object log)
    {
        LogHelper.Log("[Info]",log);
    }

    public void LogWarning(object log)
    {
        LogHelper.Log("[Warning]",log);
    }
}
