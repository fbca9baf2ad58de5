/*
 * Wraps a Stopwatch to report elapsed time as fractional milliseconds, computed from raw ticks and
 * the tick frequency read at construction. Start() clears earlier time before running, while
 * Start(false) continues adding to the time already measured.
 */
using System.Diagnostics;

namespace Swift
{
    public class QueryPerformance
    {
        private Stopwatch stopwatch;
        private long frequency;

        public QueryPerformance()
        {
            stopwatch = new Stopwatch();
            this.frequency = Stopwatch.Frequency;
        }

        public long Frequency
        {
            get
            {
                return frequency;
            }
        }

        public void Start()
        {
            Start(true);
        }

        public void Start(bool reset)
        {
            if (reset)
            {
                stopwatch.Reset();
            }
            stopwatch.Start();
        }

        public void Stop()
        {
            stopwatch.Stop();
        }

        public double ElapsedMilliseconds
        {
            get
            {
                // Ticks are counted in units of Frequency. For example, 5,000,000 ticks at
                // 10,000,000 per second gives 0.5 × 1000 = 500 ms, and the double keeps fractions
                // of a millisecond.
                return ((double)(stopwatch.ElapsedTicks) / frequency) * 1000;
            }
        }
    }
}
