/*
 * Provides a seeded pseudo-random generator and helpers built on it: uniform picks in a range,
 * weighted picks of an index or dictionary key, and drawing distinct indices. The static helpers,
 * and the shuffles and check keys in the other utilities, all draw from the single shared
 * Instance, so they advance one common sequence.
 */
using System;
using System.Collections.Generic;

namespace Swift
{
    public class RandomUtil
    {
        /// <summary>
        /// A 48-bit linear congruential generator. Each call to Next(int) advances the seed under a
        /// lock on this instance, so one generator can be shared across threads.
        /// </summary>
        public class RandomGen
        {
            private long seed;
            private const long multiplier = 0x5DEECE66DL;
            private const long addend = 0xBL;
            private const long mask = (1L << 48) - 1;

            public RandomGen(long seed)
            {
                SetSeed(seed);
            }

            public RandomGen(int seed)
            {
                SetSeed(seed);
            }

            public void SetSeed(long seed)
            {
                lock (this)
                {
                    // The seed is mixed with the multiplier and cut to 48 bits, so the same seed
                    // always produces the same sequence.
                    this.seed = (seed ^ multiplier) & mask;
                }
            }

            internal int Next(int numBits)
            {
                lock (this)
                {
                    seed = seed * multiplier + addend & mask;
                    return (int)((seed >> 48 - numBits) & 0xffffffffL);
                }
            }

            internal int Next()
            {
                int ret = Next(32);
                // Math.Abs throws OverflowException for int.MinValue, which has no positive
                // counterpart, so that one value is mapped to 0 first; results are then in [0,
                // int.MaxValue].
                if (ret == int.MinValue) ret = 0;
                return Math.Abs(ret); //防止返回负数
            }

            public int RandomSelect()
            {
                return Next();
            }

            public int Random(int count)
            {
                // A count of 0 returns 0 instead of dividing by zero. Otherwise the result is the
                // non-negative draw modulo count, which lies in [0, count) for a positive count.
                if (count == 0)
                {
                    return 0;
                }

                int result = RandomSelect();
                return result % count;
            }
            // 如果start和end相等，返回start
            /// <summary>
            /// [start, end)
            /// </summary>
            /// <param name="start"></param>
            /// <param name="end"></param>
            /// <returns>返回区间内的随机一个数， [start, end) </returns>
            public int RandomRange(int start, int end)
            {
                // The bounds are swapped when given in reverse, so RandomRange(5, 2) draws from
                // [2, 5) and returns 2, 3 or 4. Equal bounds return that bound because Random(0)
                // is 0.
                int sta;
                int end2;
                if (start < end)
                {
                    sta = start;
                    end2 = end;
                }
                else
                {
                    sta = end;
                    end2 = start;
                }
                return sta + Random(end2 - sta);
            }

            public int RandomArr(int[] arr, int totalWeight = -1)
            {
                if (arr == null || arr.Length <= 0)
                    return -1;

                // When no positive total is given, the total is the sum of the positive weights.
                // Zero and negative weights are skipped here and in the scan below, so they can
                // never be picked.
                if (totalWeight <= 0)
                {
                    totalWeight = 0;
                    foreach (var weight in arr)
                    {
                        if (weight <= 0)
                            continue;
                            
                        totalWeight += weight;
                    }

                    if (totalWeight <= 0)
                        return -1;
                }
                // Walks the running sum of positive weights and returns the first index whose sum
                // exceeds the draw. For example, {3, 0, 5} has a total of 8: draws 0-2 give index
                // 0 and draws 3-7 give index 2. A supplied total larger than the real sum lets
                // high draws fall through to -1.
                int randVal = Random(totalWeight);
                int t = 0;
                for (int i = 0; i < arr.Length; ++i)
                {
                    var v = arr[i];
                    if (v <= 0)
                        continue;

                    t += v;
                    if (randVal < t)
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// fromMap must container kvp of (id, probobility)
            /// return a random id
            /// </summary>
            public T RandomSelect<T, K>(Dictionary<T, K> fromMap)
            {
                return RandomSelect(fromMap, false);
            }

            public T RandomSelect<T, K>(Dictionary<T, K> fromMap, bool sorted)
            {
                if (fromMap == null || fromMap.Count == 0)
                    return default(T);

                object[] keys = new object[fromMap.Count];
                int[] values = new int[fromMap.Count];

                List<T> keyList = new List<T>(fromMap.Count);
                keyList.AddRange(fromMap.Keys);
                // Without sorting, weights follow the dictionary's enumeration order. Sorting with
                // the default comparer fixes the order of the key ranges, so a given seed maps to
                // a predictable key.
                if (sorted)
                    keyList.Sort();
                int idx2 = 0;
                foreach (T key in keyList)
                {
                    K k = fromMap[key];
                    keys[idx2] = key;
                    // Only int, short, byte and char values become weights. Any other value type
                    // gets weight 0, so a map of such values returns default(T).
                    if (k is int)
                    {
                        values[idx2] = (int)(object)k;
                    }
                    else if (k is short)
                    {
                        values[idx2] = (short)(object)k;
                    }
                    else if (k is byte)
                    {
                        values[idx2] = (byte)(object)k;
                    }
                    else if (k is char)
                    {
                        values[idx2] = (char)(object)k;
                    }
                    else
                    {
                        values[idx2] = 0;
                    }
                    idx2++;
                }

                int idx = RandomArr(values);
                return (idx == -1) ? default(T) : (T)keys[idx];
            }

            /// <summary>
            /// 从M中不重复的随机取N个数 返回值rst 大小为N 范围0-(M-1)
            /// </summary>
            public int[] SelectNFromM(int M, int N)
            {
                if (M < N || M > 0xffff || N > 0xffff)
                {
                    throw new ArgumentException("M >= N && M <= 0xFFFF && N < 0xFFFF");
                }

                int[] origin = new int[M];
                int[] rst = new int[N];
                int len = M;

                for (int i = 0; i < M; i++)
                {
                    origin[i] = i;
                }

                // Partial shuffle: step i picks uniformly from the unused tail origin[i..M-1] and
                // swaps the pick into position i, so no index repeats. For example, with M = 5, N
                // = 2 and a first draw of t = 3, the step takes 3 and moves 0 to slot 3.
                for (int i = 0; i < N; i++)
                {
                    int t = Random(len - i);  // used to update origin and rand
                    rst[i] = origin[t + i];
                    int tmp = origin[i];
                    origin[i] = origin[t + i];
                    origin[t + i] = tmp;
                }
                return rst;
            }
        }

        /// <summary>
        /// Appended after the random number, so two calls that draw the same value still return
        /// different strings.
        /// </summary>
        private static ulong seq = 0;
        public static string GetRandomString(string prefix)
        {
            if (null != prefix)
                return prefix + Instance.RandomRange(0, int.MaxValue) + (seq++);
            else
                return Instance.RandomRange(0, int.MaxValue).ToString() + (seq++);
        }

        /// <summary>
        /// Seeded once from TimeUtil.GetTime() when the class is initialized.
        /// </summary>
        public static RandomGen Instance = new RandomGen(TimeUtil.GetTime());

        /// <summary>
        /// Keeps the items that pass f, or all items when f is null, then picks one uniformly;
        /// returns default when none pass.
        /// </summary>
        public static T RandomSelect<T>(IEnumerable<T> list, Func<T, bool> f)
        {
            var sortedList = new List<T>();
            foreach (var item in list)
            {
                if (f == null || f(item))
                    sortedList.Add(item);
            }

            int cnt = sortedList.Count;
            if (cnt == 0)
                return default;
            return sortedList[Instance.Random(cnt)];
        }
    }
}
