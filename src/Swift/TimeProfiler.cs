/*
 * Accumulates named timing samples in a static map and reports them as a text table. Callers pair
 * BeginProfile and EndProfile with the same name, and each pair adds one sample to that name's
 * count, total time and worst time. Nothing is recorded until SetActiveFlag(true) is called.
 * Either report method turns recording off and clears the map, so a new round must be activated
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Swift
{
    public static class TimeProfiler
    {
        class ProfileData
        {
            public TimeMetter timer = new TimeMetter();
            public int count = 0;
            public double time = 0.0f;
            public float worstTime = 0.0f;
        }
        /// <summary>
        /// Keyed by profile name, with one ProfileData and its own timer per name, shared by every
        /// caller.
        /// </summary>
        static Dictionary<string, ProfileData> tMap = new Dictionary<string, ProfileData>();
        static bool actFlag = false;
        public static void SetActiveFlag(bool f) { actFlag = f; }
        public static bool IsActive() { bool a = true; return actFlag == a; }

        public static void BeginProfile(string name)
        {
            if (!actFlag) return;
            ProfileData v = null;
            if (!tMap.TryGetValue(name, out v))
            {
                v = new ProfileData();
                tMap.Add(name, v);
            }
            v.timer.Start();
        }
        public static void EndProfile(string name)
        {
            if (!actFlag) return;
            // Throws KeyNotFoundException if no BeginProfile with this name ran while profiling
            // was active, for example when the flag was switched on between the two calls.
            var pd = tMap[name];
            float elapsedMilliseconds = (float)pd.timer.ElapsedMilliseconds;
            pd.timer.Stop();
            pd.time += elapsedMilliseconds;
            pd.count += 1;
            if (elapsedMilliseconds > pd.worstTime)
                pd.worstTime = elapsedMilliseconds;
            tMap[name] = pd;
        }
        public static string LogProfileResult(string fileName)
        {
            string str = "time profile\n";
            foreach (KeyValuePair<string, ProfileData> pair in tMap)
                str += "name: " + pair.Key + ", count: " + pair.Value.count + ", time: " + pair.Value.time + ", worstTime: " + pair.Value.worstTime + "\n";
            // Profiling is deactivated before the file is written, so samples ending after this
            // call are ignored; File.WriteAllText replaces any existing file.
            actFlag = false;
            File.WriteAllText(fileName, str);
            LogManager.Instance.Debug("finish profile!");
            tMap.Clear();
            return str;
        }
        public static string LogToConsole()
        {
            string str = "time profile\n";
            foreach (KeyValuePair<string, ProfileData> pair in tMap)
                str += "name: " + pair.Key + ", count: " + pair.Value.count + ", time: " + pair.Value.time + ", worstTime: " + pair.Value.worstTime + "\n";
            actFlag = false;
            Console.WriteLine(str);
            tMap.Clear();
            return str;
        }
    }
}
