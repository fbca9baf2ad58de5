/*
 * Holds a static list of integer ids for condition display group one. The list is built once when
 * the class is first used and is shared by all readers.
 */
using System.Collections.Generic;

namespace Game.Config
{
    public class CondShowDefine
    {
        //1号条件显示
        public static readonly List<int> One = new List<int>
        {
            401,
            402,
            403,

            502,
            503,
            504,

            506,
            507,
            509,

            510,
            512,
            514,
            515,

            520,
            523,
            524,
            525,
        };
    }
}
