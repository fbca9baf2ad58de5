/*
 * Timers on a clock of the owner's choosing (milliseconds). Schedule, called every frame, fires
 * the timers that are due, earliest first; a timer with an interval is set again that far ahead,
 * any other is gone before its callback runs. Ids start at 1, so 0 can mean "no timer".
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Swift.TimerUtil
{
    public class TimerGenerator
    {
        private class Timer
        {
            public int Id;
            public string Name;
            public long Due;
            public long Interval;
            public TimerCallback Callback;
            public object State;
        }

        private Func<long> getTime;

        private Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

        private int lastId;

        public TimerGenerator(Func<long> getTime)
        {
            this.getTime = getTime;
        }

        public int SetTimer(string name, long delay, int interval, TimerCallback onTimer, object state)
        {
            var timer = new Timer
            {
                Id = ++lastId,
                Name = name,
                Due = getTime() + delay,
                Interval = interval,
                Callback = onTimer,
                State = state,
            };
            timers[timer.Id] = timer;
            return timer.Id;
        }

        public void DeleteTimer(int timerId)
        {
            timers.Remove(timerId);
        }

        public void Schedule()
        {
            long now = getTime();
            var due = new List<Timer>();
            foreach (var timer in timers.Values)
            {
                if (timer.Due <= now)
                {
                    due.Add(timer);
                }
            }
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Id.CompareTo(b.Id));
            foreach (var timer in due)
            {
                // an earlier callback may have deleted it
                if (!timers.ContainsKey(timer.Id))
                {
                    continue;
                }
                if (timer.Interval > 0)
                {
                    timer.Due = now + timer.Interval;
                }
                else
                {
                    timers.Remove(timer.Id);
                }
                timer.Callback(timer.State);
            }
        }
    }
}
