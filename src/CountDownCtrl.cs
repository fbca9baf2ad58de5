/*
 * Counts down to an absolute end time in milliseconds. Each frame, Update computes the whole
 * seconds left and calls onStep only when that number changes. When it reaches zero, Update calls
 * onEnd once and stops.
 */
using System;
using UnityEngine;

/// <summary>
/// 倒计时：每秒回调剩余秒数，到点回调结束
/// </summary>
public class CountDownCtrl : MonoBehaviour
{
    long endTime;
    Action<long> onStep;
    Action onEnd;
    long lastRemain = -1;
    bool running;

    /// <param name="endTime">结束时间（毫秒）</param>
    public void SetData(long endTime, Action<long> onStep, Action onEnd)
    {
        this.endTime = endTime;
        this.onStep = onStep;
        this.onEnd = onEnd;
        lastRemain = -1;
        running = true;
        // Calling Update at once reports the first value without waiting a frame, and an end time
        // already past ends immediately.
        Update();
    }

    public void Stop()
    {
        running = false;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        // Integer division truncates: 1999 ms left gives 1, and 999 ms gives 0, so onEnd fires
        // with up to a second still to go.
        long remain = (endTime - Swift.TimeUtil.GetTime()) / 1000;
        if (remain <= 0)
        {
            running = false;
            if (onEnd != null) onEnd();
        }
        else if (remain != lastRemain)
        {
            lastRemain = remain;
            if (onStep != null) onStep(remain);
        }
    }
}
