/*
 * Gives client-wide static helpers for server time and resource file access. Server time is
 * estimated locally: SetServerTimeInfo records the server's start time and the client's realtime
 * tick at that moment. GetServerTime then adds the elapsed realtime to that start time.
 * SetServerTimeInfo must run first, or times count from zero with a zero zone offset. Calendar
 * conversions apply the stored offset through TimeUtil, and file helpers forward to ResourceMgr.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using Swift;
using MileTro;

//客户端通用类，以静态方法或静态字段方式提供
public static class CommonLayer 
{
    /// <summary>
    /// Cached reference time. The value -1 means it has not been computed yet.
    /// </summary>
    static long ref_time = -1;
    static long ServerStartTime = 0;//服务器启动时间
    static long ClientStartTick = 0;//客户端启动时间（从Application启动开始计算）
    static long ServerTimeZoneOffset = 0;//服务器时区偏移
    static DateTime clientStartTime;//客户端启动时间
    
    public static long REF_TIME
    {
        get
        {
            // Computed once on first access, using whatever zone offset is set at that moment. A
            // later SetServerTimeInfo does not recompute it.
            if (ref_time == -1)
            {
                ref_time = TimeUtil.GetTime("20170101000000", ServerTimeZoneOffset, "yyyyMMddHHmmss");
            }
            return ref_time;
        }
    }

    public static void SetServerTimeInfo(long startTime, long timeZoneOffset)
    {
        ServerStartTime = startTime;
        ServerTimeZoneOffset = timeZoneOffset;
        // Stored in milliseconds to match the server time units.
        ClientStartTick = System.Convert.ToInt64(Time.realtimeSinceStartup * 1000);
        clientStartTime = DateTime.Now;
    }

    /// <summary>
    /// 获得服务器时间（秒）
    /// </summary>
    public static int GetServerTimeInSec()
    {
        // Truncates milliseconds to whole seconds.
        return (int)(GetServerTime() / 1000);
    }

    /// <summary>
    /// 获得服务器时间（毫秒）
    /// </summary>
    public static long GetServerTime()
    {
        long curTick = System.Convert.ToInt64(Time.realtimeSinceStartup * 1000);
        // The server time at sync plus the milliseconds of realtime elapsed since then.
        return ServerStartTime + curTick - ClientStartTick;
    }

    public static long GetServerTime(DateTime date)
    {
        return TimeUtil.GetTime(date, ServerTimeZoneOffset);
    }

    public static long GetServerTime(string timeDesc, string format = "yyyyMMddHHmmss")
    {
        // ParseExact with the invariant culture throws if timeDesc does not match format exactly.
        DateTime t = DateTime.ParseExact(timeDesc, format, CultureInfo.InvariantCulture);
        return GetServerTime(t);
    }

    public static bool CheckTimeisSync()
    {
        DateTime now = DateTime.Now;
        // Compares wall-clock seconds elapsed since the sync with realtime seconds elapsed. A gap
        // of 5 seconds or more means the device clock moved, so it reports false.
        int t1 = (int)(now - clientStartTime).TotalSeconds;
        int t2 = (int)(Time.realtimeSinceStartup - (ClientStartTick / 1000));
        if (Math.Abs(t1 - t2) < 5)
        {
            return true;
        }

        return false;
    }

    public static string DumpServerTime()
    {
        return string.Format("[ServerTime]ServerStartTime={0}, ServerTimeZoneOffset={1}, ClientStartTick={2}, CurTick={3}", ServerStartTime, 
            ServerTimeZoneOffset, ClientStartTick, System.Convert.ToInt64(Time.realtimeSinceStartup * 1000));
    }

    public static long GetServerActiveTime()
    {
        // Uses unscaled game time in milliseconds, so it is unaffected by the time scale.
        return (long)(Time.unscaledTime * 1000);
    }

    public static DateTime GetServerDateTime()
    {
        return GetServerDateTime(GetServerTime());
    }

    public static DateTime GetServerDateTime(long serverTime)
    {
        return TimeUtil.GetDateTime(serverTime, ServerTimeZoneOffset);
    }

    public static bool IsSameDayForServerTime(long t1, long t2)
    {
        return TimeUtil.IsSameDay(t1, t2, ServerTimeZoneOffset);
    }

    public static int GetGameDay(long time)
    {
        // Whole days since REF_TIME, truncated. For example, a time 2.5 days (216000000 ms) after
        // REF_TIME gives day 2.
        return (int)((time - REF_TIME) / 86400000);
    }

    public static int GetTimeSinceStartup()
    {
        return System.Convert.ToInt32(Time.realtimeSinceStartup);
    }

    public static long GetServerTimeByWeek(int week)
    {
        return TimeUtil.GetTimeByWeek(week, ServerTimeZoneOffset);
    }

    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    /// <returns>Whether the file exists.</returns>
    /// <param name="name">Name.</param>
    public static bool ExistFile(string name)
    {
        return ResourceMgr.Instance.Exist(name);
    }

    /// <summary>
    /// 读取文本
    /// </summary>
    /// <returns>The text file.</returns>
    /// <param name="name">Name.</param>
    public static string ReadText(string name)
    {
        return ReadText(name, Encoding.UTF8);
    }

    /// <summary>
    /// 读取文本
    /// </summary>
    /// <returns>The text file.</returns>
    /// <param name="name">Name.</param>
    /// <param name="format">Format.</param>
    public static string ReadText(string name, Encoding format)
    {
        return ResourceMgr.Instance.ReadString(name, format);
    }

    public static byte[] ReadBytes(string name)
    {
        return ResourceMgr.Instance.ReadBytes(name);
    }

    /// <summary>
    /// 读取安全的文件
    /// </summary>
    public static byte[] ReadBytesSafe(string name)
    {
        // Returns null for a missing file instead of reading it.
        if (!ResourceMgr.Instance.Exist(name))
        {
            return null;
        }

        return ResourceMgr.Instance.ReadBytes(name);
    }
}//end of class CommonLayer
