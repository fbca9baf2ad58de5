/*
 * The timer of one TimeProfiler entry: Start restarts it from zero, ElapsedMilliseconds is the
 * time in milliseconds since then (also while it still runs), Stop halts it. QueryPerformance does
 * exactly this.
 */
namespace Swift
{
    public class TimeMetter : QueryPerformance
    {
    }
}
