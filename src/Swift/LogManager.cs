/*
 * Hands log messages to every bound ILogAppend. Messages with arguments are formatted with
 * string.Format; a message that does not fit its arguments (a "{}" in it, too few arguments) is
 * logged as it is, followed by the arguments, instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Swift
{
    public class LogManager
    {
        public static readonly LogManager Instance = new LogManager();

        private List<ILogAppend> appends = new List<ILogAppend>();

        public void BindAppend(ILogAppend append)
        {
            appends.Add(append);
        }

        public void Debug(string format, params object[] args)
        {
            string msg = Format(format, args);
            foreach (var append in appends)
            {
                append.LogDebug(msg);
            }
        }

        public void Info(string format, params object[] args)
        {
            string msg = Format(format, args);
            foreach (var append in appends)
            {
                append.LogInfo(msg);
            }
        }

        public void Warning(string format, params object[] args)
        {
            string msg = Format(format, args);
            foreach (var append in appends)
            {
                append.LogWarning(msg);
            }
        }

        public void Error(string format, params object[] args)
        {
            string msg = Format(format, args);
            foreach (var append in appends)
            {
                append.LogError(msg);
            }
        }

        public void Exception(Exception e)
        {
            foreach (var append in appends)
            {
                append.LogException(e);
            }
        }

        private static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return format;
            }
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(", ", args);
            }
        }
    }
}
