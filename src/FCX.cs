/*
 * Small extension helpers over dictionaries and lists: key filtering, element filtering and
 * weighted random choice, each returning a new list or item without changing the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class FCX {
    private static readonly Random sharedRandom = new Random();

    public static List<T1> Find<T1, T2>(this Dictionary<T1, T2> dic, Func<T1, bool> filter) {
        List<T1> retData = new List<T1>();
        foreach (var item in dic) {
            // A null filter yields an empty list rather than every key.
            if (null != filter && filter(item.Key)) {
                retData.Add(item.Key);
            }
        }

        return retData;
    }

    public static List<T> Select<T>(this List<T> lst, Func<T, bool> filter) {
        List<T> retData = new List<T>();

        for (int i = 0; i < lst.Count; i++) {
            if (null != filter && filter(lst[i])) {
                retData.Add(lst[i]);
            }
        }

        return retData;
    }


    /// <summary>
    /// Picks index i with probability weights[i] / sum, e.g. weights 1 and 3: source 0 picks the
    /// first, sources 1 to 3 the second; if all weights are zero, default is returned.
    /// </summary>
    public static T RandomByWeight<T>(this List<T> targets, List<int> weights, Random r = null) {
        if (null == r) {
            r = sharedRandom;
        }
        int last = 0;
        int source = r.Next(0, weights.Sum());
        for (int i = 0; i < weights.Count; ++i) {
            if (weights[i] == 0)
                continue;

            last += weights[i];
            if (last > source) {
                return targets[i];
            }
        }
        return default(T);
    }
}
