/*
 * Builds a tree of nodes keyed by ushort, where each node keeps its children in a list sorted
 * ascending by key so both lookup and insertion use binary search. InsertChild creates the child
 * list on first use and returns either the existing child with that key or a newly inserted one,
 * so a key never appears twice under one parent. BinarySearch returns null when a node has no
 * children or no child matches. The terminated flag is only set to false here.
 */
using System;
using System.Collections.Generic;

namespace Swift
{
    public class FTreeHelper
    {
        public static FNode BinaryInsert(ushort key, List<FNode> childs)
        {
            FNode child = null;
            if (childs.Count == 0)
            {
                child = new FNode(key);
                childs.Add(child);
                return child;
            }

            // Standard binary search: cur and right bound the range still in question, and middle
            // is recomputed after each step.
            int cur = 0, right = childs.Count - 1, middle = childs.Count / 2;
            while (cur <= right)
            {
                if (key > childs[middle].key)
                {
                    cur = middle + 1;
                }
                else if (key < childs[middle].key)
                {
                    right = middle - 1;
                }
                else
                {
                    return childs[middle];
                }
                middle = (cur + right) / 2;
            }

            // When the loop exits, middle is next to the slot for the key. For keys 10, 20, 30 and
            // key 25: middle goes 1, 2, then back to 1; 25 > 20, so it is inserted at index 2. For
            // key 5, middle ends at 0 and 5 < 10, so it goes at index 0.
            child = new FNode(key);
            if (key > childs[middle].key)
            {
                childs.Insert(middle + 1, child);
            }
            else
            {
                childs.Insert(middle, child);
            }

            return child;
        }

        /// <summary>
        /// Takes an int key but compares it with ushort keys, so any key outside 0 to 65535 returns
        /// null.
        /// </summary>
        public static FNode BinarySearch(int key, List<FNode> childs)
        {
            if (childs.Count == 0)
            {
                return null;
            }

            int cur = 0, right = childs.Count - 1, middle = childs.Count / 2;
            while (cur <= right)
            {
                if (key > childs[middle].key)
                {
                    cur = middle + 1;
                }
                else if (key < childs[middle].key)
                {
                    right = middle - 1;
                }
                else
                {
                    return childs[middle];
                }
                middle = (cur + right) / 2;
            }

            return null;
        }
    }

    public class FNode
    {
        public List<FNode> childs;
        public ushort key;
        public bool terminated;

        public FNode(ushort key)
        {
            this.key = key;
            terminated = false;
        }

        public FNode InsertChild(ushort key)
        {
            if (childs == null)
            {
                childs = new List<FNode>();
            }

            return FTreeHelper.BinaryInsert(key, childs);
        }

        public FNode BinarySearch(ushort key)
        {
            if (childs == null)
            {
                return null;
            }

            return FTreeHelper.BinarySearch(key, childs);
        }
    }
}
