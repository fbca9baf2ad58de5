/*
 * Forwards metric reports to a single replaceable sink held in a static field; while no sink is
 * set, every report is silently dropped.
 */
namespace Swift
{
    class PerformanceUtil
    {
        public interface IPerfomanceData {
            void AddPeriodData(string key, int value);
            void AddLoadData(string key, int load);
        }

        /// <summary>
        /// Assigning an implementation turns reporting on for all callers; setting it back to null
        /// turns it off.
        /// </summary>
        public static IPerfomanceData performanceData = null;

        public static void AddPeriodData(string key, int value) {
            if (performanceData != null) {
                performanceData.AddPeriodData(key,value);
            }
        }

        public static void AddLoadData(string key, int load) {
            if (performanceData != null) {
                performanceData.AddLoadData(key, load);
            }
        }
    }
}
