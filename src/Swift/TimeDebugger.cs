/*
 * Measures single Begin/End intervals for one named debugger. It keeps the overall max, total and
 * count, logs a warning for any interval at or above the threshold, and can keep per-method
 * statistics. The report methods render these as fixed-width tables, and Merge combines several
 * debuggers into one. Begin stores a single start time, so calls must alternate and cannot nest on
 * one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Swift
{
    public class TimeDebugger
    {
        public class StatInfo
        {
            public long max;
            public long times;
            public long total;
            public string key;

            public double aver
            {
                // Average per recorded call, or 0 when nothing was recorded.
                get { return (times == 0) ? 0 : ((double)total / times); }
            }

            public static string GetTitle()
            {
                // Each column is left-aligned in 10 characters; ToString pads the same way but
                // leaves the key unpadded as the last column.
                return string.Format("{0,-10}{1,-10}{2,-10}{3,-10}{4,-10}", "max", "total", "times", "aver", "key");
            }

            public override string ToString()
            {
                return string.Format("{0,-10}{1,-10}{2,-10}{3,-10}{4}", max.ToString(), total.ToString(), times.ToString(), aver.ToString("f3"), key);
            }
        }

        public string name;
        public long start;
        public long threshold;  //记录执行过于耗时(阈值了)的方法名
        public bool isEnable;   //关闭后将直接返回
        public bool isDetailEnable; //采集更细力度的数据,较消耗性能

        public StatInfo statInfo;
        public Dictionary<string, StatInfo> details;

        public TimeDebugger(string name, long threshold, bool isEnable)
        {
            this.name = name;
            this.threshold = threshold;
            this.statInfo = new StatInfo();
            this.statInfo.key = "g";
            this.details = new Dictionary<string, StatInfo>();
            // -1 means no Begin is pending, and End ignores calls while start holds it.
            this.start = -1;
            this.isEnable = isEnable;
            this.isDetailEnable = false;
        }

        /// <summary>
        /// 开始计时,要和end配套使用
        /// </summary>
        public void Begin()
        {
            if(!this.isEnable)
                return;

            // Calling Begin again before End overwrites the start time, dropping the earlier
            // interval.
            this.start = TimeUtil.GetTime();
        }

        public void End(MethodInfo method)
        {
            if (!this.isEnable)
                return;
            if (start == -1)
                return;
            // Time units are whatever TimeUtil.GetTime returns, and threshold must use the same
            // unit.
            long spend = TimeUtil.GetTime() - this.start;
            // Clearing start means each Begin is counted at most once; a repeated End without a
            // new Begin returns early.
            this.start = -1;
            //最好是不会出现负值，发布出去的程序可能不准确
            if(spend < 0)
                return;

            //记录最大耗时
            if (this.statInfo.max < spend)
                this.statInfo.max = spend;

            this.statInfo.total += spend;
            this.statInfo.times++;

            //常规Log打印
            if (spend >= this.threshold)
            {
                // Logged whenever spend is at or above threshold, whether or not detail collection
                // is on; method must be non-null when a sample is recorded.
                string methodName = method.DeclaringType.Name + "." + method.Name;
                LogManager.Instance.Warning("[TimeDebugger:{0}]The Execution time is too long(methodName:{1}, spend:{2}).", this.name, methodName, spend);
            }

            if (!this.isDetailEnable)
                return;

            //详细数据保存
            StatInfo d;
            // Details are keyed by the declaring type's short name and the method name, so
            // overloads, and same-named types in different namespaces, share one entry.
            string keyName = method.DeclaringType.Name + "." + method.Name;
            if (!this.details.TryGetValue(keyName, out d))
            {
                d = new StatInfo();
                d.key = keyName;
                this.details.Add(keyName, d);
            }
            d.times++;
            if (d.max < spend)
                d.max = spend;
            d.total += spend;
        }

        public string GetSimpleDesc()
        {
            StringBuilder sb = new StringBuilder ();
            sb.Append(StatInfo.GetTitle());
            sb.Append("\n");
            sb.Append(this.statInfo.ToString());
            return sb.ToString();
        }

        string BuildDetailDesc(StatInfo[] all, int top)
        {
            StringBuilder sb = new StringBuilder(10 * 1024);
            sb.Append(StatInfo.GetTitle());
            sb.Append("\n");
            // A top of zero or less means the first 10 rows.
            if (top <= 0)
                top = 10;
            int i = 0;
            foreach (var v in all)
            {
                if (i >= top)
                    break;
                sb.Append(v.ToString());
                sb.Append("\n");
                i++;
            }
            return sb.ToString();
        }

        public string GetDetailDescByAver(int top = -1)
        {
            //按均值排序
            StatInfo[] arr = this.details.Values.ToArray();
            // Sorted in descending order of average, so the slowest methods per call come first;
            // the other GetDetailDesc methods sort in descending order of their own field.
            Array.Sort<StatInfo>(arr, (l, r) => r.aver.CompareTo(l.aver));

            return BuildDetailDesc(arr, top);
        }

        public string GetDetailDescByTimes(int top = -1)
        {
            StatInfo[] arr = this.details.Values.ToArray();
            Array.Sort<StatInfo>(arr, (l, r) => r.times.CompareTo(l.times));
            return BuildDetailDesc(arr, top);
        }

        public string GetDetailDescByTotal(int top = -1)
        {
            StatInfo[] arr = this.details.Values.ToArray();
            Array.Sort<StatInfo>(arr, (l, r) => r.total.CompareTo(l.total));
            return BuildDetailDesc(arr, top);
        }

        public string GetDetailDescByMax(int top = -1)
        {
            StatInfo[] arr = this.details.Values.ToArray();
            Array.Sort<StatInfo>(arr, (l, r) => r.max.CompareTo(l.max));
            return BuildDetailDesc(arr, top);
        }

        public static TimeDebugger Merge(TimeDebugger[] tds)
        {
            // The merged result is a new enabled debugger named "tmp" with detail collection off.
            // Its max is the largest input max, totals and counts are added, and each key takes
            // the last input's key text.
            TimeDebugger td = new TimeDebugger("tmp", 1000000, true);
            foreach (var v in tds)
            {
                //基本统计信息
                if (td.statInfo.max < v.statInfo.max)
                    td.statInfo.max = v.statInfo.max;
                td.statInfo.total += v.statInfo.total;
                td.statInfo.times += v.statInfo.times;
                td.statInfo.key = v.statInfo.key;

                //详细统计信息
                string[] keys = v.details.Keys.ToArray();
                // Detail entries with the same key across inputs are combined the same way as the
                // overall statistics.
                foreach (var k in keys)
                {
                    var d1 = v.details[k];
                    StatInfo d;
                    if (!td.details.TryGetValue(k, out d))
                    {
                        d = new StatInfo();
                        td.details.Add(k, d);
                    }
                    if (d.max < d1.max)
                        d.max = d1.max;
                    d.total += d1.total;
                    d.times += d1.times;
                    d.key = d1.key;
                }
            }
            return td;
        }
    }
}
