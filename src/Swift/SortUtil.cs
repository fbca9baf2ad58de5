/*
 * Extension helpers that sort arrays and lists in place with an O(n²) exchange sort, shuffle them
 * with the shared RandomUtil.Instance, and list dictionary keys ordered by their values. The list
 * overloads copy the list to an array, sort the array and refill the same list instance.
 */
using System;
using System.Collections.Generic;
using Swift;

namespace Swift
{
    public static class SortUtil
    {
        public static T[] BubbleSort<T>(this T[] arr, Func<T, T, int> comp)
        {
            // Each outer pass compares position i with every later element and swaps whenever comp
            // returns a positive value, so after pass i that position holds the smallest remaining
            // element. The same array is returned, in ascending order by comp.
            for (int i = 0; i < arr.Length; i++)
            {
                for (int j = i + 1; j < arr.Length; j++)
                {
                    //如果前面的比后面一个大则交换位置  
                    int ret = comp(arr[i], arr[j]);
                    if (ret > 0)
                    {
                        T tmp = arr[i];
                        arr[i] = arr[j];
                        arr[j] = tmp;
                    }
                }
            }

            return arr;
        }

        public static T[] BubbleSort<T>(this T[] arr, Func<T, int> valueFun)
        {
            return BubbleSort(arr, (x, y) =>
            {
                int xVal = valueFun(x);
                int yVal = valueFun(y);
                // Compares the keys instead of subtracting them, so large values of opposite sign
                // cannot overflow the result.
                if (xVal < yVal)
                    return -1;
                if (xVal == yVal)
                    return 0;
                return 1;
            });
        }

        public static List<T> BubbleSort<T>(this List<T> lst, Func<T, T, int> comp)
        {
            var arr = lst.ToArray();
            BubbleSort(arr, comp);
            lst.Clear();
            lst.AddRange(arr);
            return lst;
        }

        public static List<T> BubbleSort<T>(this List<T> lst, Func<T, int> valueFun)
        {
            var arr = lst.ToArray();
            BubbleSort(arr, valueFun);
            lst.Clear();
            lst.AddRange(arr);
            return lst;
        }

        public static int[] BubbleSort(this int[] arr)
        {
            return BubbleSort(arr, (x, y) =>
            {
                if (x < y)
                    return -1;
                if (x == y)
                    return 0;
                return 1;
            });
        }
        public static T[] RandomSort<T>(this T[] arr)
        {
            for (int i = 0; i < arr.Length; ++i)
            {
                // Fisher-Yates shuffle: RandomRange(i, Length) picks from [i, Length), so each
                // slot takes a random element from the tail that has not yet been placed. On the
                // last index it returns i itself.
                int r = RandomUtil.Instance.RandomRange(i, arr.Length);
                T tmp = arr[r];
                arr[r] = arr[i];
                arr[i] = tmp;
            }
            return arr;
        }

        public static List<T> RandomSort<T>(this List<T> lst)
        {
            for (int i = 0; i < lst.Count; ++i)
            {
                int r = RandomUtil.Instance.RandomRange(i, lst.Count);
                T tmp = lst[r];
                lst[r] = lst[i];
                lst[i] = tmp;
            }
            return lst;
        }

        public static List<Key> GetSortedKeyList<Key, Value>(this Dictionary<Key, Value> dict, Func<Value, Value, int> sortFun)
        {
            List<Key> lst = new List<Key>();
            foreach (var key in dict.Keys)
            {
                lst.Add(key);
            }
            // Keys are ordered by comparing their values with sortFun. List.Sort is not stable, so
            // keys with equal values may come out in any order.
            lst.Sort((a, b) =>
            {
                Value va = dict[a];
                Value vb = dict[b];
                return sortFun(va, vb);
            });
            return lst;
        }
    }
}
