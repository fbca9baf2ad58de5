/*
 * Holds static connection settings and two timer generators, one clocked by Unity's real time
 * since startup and one by unscaled frame time, both in whole milliseconds. The set and delete
 * wrappers pick a generator, and ScheduleTimer advances both.
 */
using UnityEngine;
using System.Threading;

public class Global {
    public static string Chanel = "test";

    public static ushort DistId = 1;

    public static string LoginIp = "203.0.113.10";
    public static int LoginPort = 5821;
    public static string LoginAccount = string.Empty;
    public static string LoginPwd = "PASSWORD_PLACEHOLDER"; 

    public static readonly Swift.TimerUtil.TimerGenerator realTimerOb = new Swift.TimerUtil.TimerGenerator(GetRealTime);
    private static readonly Swift.TimerUtil.TimerGenerator activeTimerOb = new Swift.TimerUtil.TimerGenerator(GetActiveTime);
    /// <summary>
    /// Seconds become truncated milliseconds, e.g. 1.2345 s gives 1234.
    /// </summary>
    private static long GetRealTime() {
        return (long)(Time.realtimeSinceStartup * 1000);
    }

    private static long GetActiveTime() {
        return (long)(Time.unscaledTime * 1000);
    }

    public static int SetRealTimer(string _timerName, long _delay, TimerCallback _onTimer, object _state = null) {
        return realTimerOb.SetTimer(_timerName, _delay, 0, _onTimer, _state);
    }

    /// <summary>
    /// Zero means no timer, so repeat calls do nothing; after deleting, the caller's id is reset to
    /// 0.
    /// </summary>
    public static void DeleteRealTimer(ref int timerId) {
        if (timerId == 0) {
            return;
        }
        realTimerOb.DeleteTimer(timerId);
        timerId = 0;
    }

    public static int SetActiveTime(string _timerName, long _delay, TimerCallback _onTimer, object _state = null) {
        return activeTimerOb.SetTimer(_timerName, _delay, 0, _onTimer,_state);
    }

    public static void DeleteActiveTimer(ref int timerId) {
        if (timerId == 0) {
            return;
        }
        activeTimerOb.DeleteTimer(timerId);
        timerId = 0;
    }

    /// <summary>
    /// Steps the real-time generator first, then the active-time one.
    /// </summary>
    public static void ScheduleTimer() {
        realTimerOb.Schedule();
        activeTimerOb.Schedule();
    }
}
