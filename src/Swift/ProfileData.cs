/*
 * Holds profiling totals for one measured item: accumulated time, call count, worst time and a
 * timer of its own.
 */
namespace Swift
{
    public class ProfileData
    {
        public float worstTime;
        public float time;
        public int count;
        public QueryPerformance timer;

        public ProfileData()
        {
            worstTime = -1;
            count = 0;
            time = 0;
            timer = new QueryPerformance();
        }
    }
}
