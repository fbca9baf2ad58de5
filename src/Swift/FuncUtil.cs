/*
 * Generic helpers: one checks whether two sequences share any equal element, and Max and Min pick
 * an extreme from a params array using the default comparer for the type.
 */
using System.Collections.Generic;

namespace Swift
{
    public class FuncUtil
    {
        /// <summary>
        /// Compares every pair, so it costs len(s1) times len(s2) comparisons, and s2 is enumerated
        /// again for each element of s1. A null element in s1 throws when Equals is called on it.
        /// </summary>
        public static bool AnyDuplicated<T>(IEnumerable<T> s1, IEnumerable<T> s2)
        {
            foreach (var e in s1)
            {
                foreach (var e2 in s2)
                {
                    if (e.Equals(e2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static T Max<T>(params T[] arr)
        {
            // An empty array throws on arr[0]. Because only strictly greater values replace max,
            // the earliest of several equal maxima is returned.
            var max = arr[0];
            foreach (var a in arr)
            {
                if (System.Collections.Generic.Comparer<T>.Default.Compare(a, max) > 0)
                {
                    max = a;
                }
            }

            return max;
        }

        public static T Min<T>(params T[] arr)
        {
            var min = arr[0];
            foreach (var a in arr)
            {
                if (System.Collections.Generic.Comparer<T>.Default.Compare(a, min) < 0)
                {
                    min = a;
                }
            }

            return min;
        }
    }
}
