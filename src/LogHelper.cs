/*
 * Writes log lines to log.txt under Application.persistentDataPath. It is the end of every log
 * path (LogManager's LogAppend_ToFile and Unity's logMessageReceived both come here), so it never
 * logs through Debug or LogManager itself, which would loop.
 */
using System;
using System.IO;
using UnityEngine;

public static class LogHelper
{
    private static readonly object locker = new object();

    public static void Log(string msg)
    {
        Write("[Log] " + msg);
    }

    public static void Log(string tag, object msg)
    {
        Write(tag + " " + msg);
    }

    public static void LogError(string msg)
    {
        Write("[Error] " + msg);
    }

    public static void LogError(string tag, string msg)
    {
        Write("[Error] " + tag + " " + msg);
    }

    /// <summary>
    /// Application.logMessageReceived handler.
    /// </summary>
    public static void LogFromUnity(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
        {
            Write("[Unity " + type + "] " + condition + "\n" + stackTrace);
        }
        else
        {
            Write("[Unity " + type + "] " + condition);
        }
    }

    private static void Write(string line)
    {
        lock (locker)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"),
                DateTime.Now.ToString("HH:mm:ss.fff ") + line + "\n");
        }
    }
}
