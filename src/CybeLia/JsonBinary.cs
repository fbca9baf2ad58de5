/*
 * Classifies values and types into the TYPE_* codes. Primitive types and string go through a table
 * indexed by System.TypeCode. Everything else is tested in a fixed order against Float, Dbase,
 * IList and two dictionary shapes, falling back to TYPE_COMMON. The static constructor fills the
 * table before any lookup can run.
 */
using System;
using System.Collections.Generic;
using Swift.Lib;

namespace CybeLia
{
    public class JsonBinary
    {
        public const int MAX_COUNT = 1000;

        public const int TYPE_NULL = 0;
        public const int TYPE_STRING = 1;
        public const int TYPE_BOOLEAN = 2;
        public const int TYPE_CHAR = 3;
        public const int TYPE_SBYTE = 4;
        public const int TYPE_BYTE = 5;
        public const int TYPE_INT16 = 6;
        public const int TYPE_UINT16 = 7;
        public const int TYPE_INT32 = 8;
        public const int TYPE_UINT32 = 9;
        public const int TYPE_INT64 = 10;
        public const int TYPE_UINT64 = 11;
        public const int TYPE_FLOAT = 12;
        public const int TYPE_DOUBLE = 13;
        public const int TYPE_DBASE = 14;
        public const int TYPE_DBASE1 = 15;
        public const int TYPE_INT_DICT = 16;
        public const int TYPE_ARRAY = 17;
        public const int TYPE_COMMON = 18;
        public const int TYPE_FIXED_FLOAT = 19;
        public const int TYPE_DECINAL = 20;

        /// <summary>
        /// Indexed by the numeric TypeCode value, with 128 slots covering every code. An entry of
        /// -1 means no direct mapping, as for Object, DBNull, DateTime and Empty, and such values
        /// fall through to the later checks.
        /// </summary>
        public static int[] Code2Type;

        static JsonBinary()
        {
            Code2Type = new int[128];
            InitCode2Type();
        }

        private static void InitCode2Type()
        {
            for (int i = 0; i < Code2Type.Length; i++)
            {
                // Filled with -1 first because the array default 0 equals TYPE_NULL and would
                // misclassify unmapped codes.
                Code2Type[i] = -1;
            }
            Code2Type[(int)TypeCode.Boolean] = TYPE_BOOLEAN;
            Code2Type[(int)TypeCode.String] = TYPE_STRING;
            Code2Type[(int)TypeCode.Char] = TYPE_CHAR;
            Code2Type[(int)TypeCode.SByte] = TYPE_SBYTE;
            Code2Type[(int)TypeCode.Byte] = TYPE_BYTE;
            Code2Type[(int)TypeCode.Int16] = TYPE_INT16;
            Code2Type[(int)TypeCode.UInt16] = TYPE_UINT16;
            Code2Type[(int)TypeCode.Int32] = TYPE_INT32;
            Code2Type[(int)TypeCode.UInt32] = TYPE_UINT32;
            Code2Type[(int)TypeCode.Int64] = TYPE_INT64;
            Code2Type[(int)TypeCode.UInt64] = TYPE_UINT64;
            Code2Type[(int)TypeCode.Single] = TYPE_FLOAT;
            Code2Type[(int)TypeCode.Double] = TYPE_DOUBLE;
            Code2Type[(int)TypeCode.Decimal] = TYPE_DECINAL;
        }

        /// <summary>
        /// Unlike the object overload, this has no Float test, so a Float type goes on to the later
        /// checks.
        /// </summary>
        public static int GetTypeDesc(Type t)
        {
            int code = (int)(Type.GetTypeCode(t));
            int value = Code2Type[code];
            if (value != -1)
            {
                return value;
            }
            // The tests run in this order, so a type matching several of them gets the first code.
            if(typeof(Dbase).IsAssignableFrom(t))
            {
                return TYPE_DBASE;
            }
            if (typeof(System.Collections.IList).IsAssignableFrom(t))
            {
                return TYPE_ARRAY;
            }
            // IsAssignableFrom matches Dictionary<string,object> and classes derived from it, but
            // not other IDictionary implementations or other value types such as
            // Dictionary<string,int>; those get TYPE_COMMON.
            if (typeof(Dictionary<string,object>).IsAssignableFrom(t))
            {
                return TYPE_DBASE1;
            }
            if (typeof(Dictionary<int, object>).IsAssignableFrom(t))
            {
                return TYPE_INT_DICT;
            }
            return TYPE_COMMON;
        }

        /// <summary>
        /// Type.GetTypeCode reports an enum by its underlying type, so an int-based enum value
        /// yields TYPE_INT32 just like a boxed int.
        /// </summary>
        public static int GetTypeDesc(object v)
        {
            if(v == null)
            {
                return TYPE_NULL;
            }
            int code = (int)(Type.GetTypeCode(v.GetType()));
            int value = Code2Type[code];
            if (value != -1)
            {
                return value;
            }
            if(v is Float)
            {
                return TYPE_FIXED_FLOAT;
            }
            if (v is Dbase)
            {
                return TYPE_DBASE;
            }
            if (v is System.Collections.IList)
            {
                return TYPE_ARRAY;
            }
            if (v is Dictionary<string, object>)
            {
                return TYPE_DBASE1;
            }
            if (v is Dictionary<int,object>)
            {
                return TYPE_INT_DICT;
            }
            return TYPE_COMMON;
        }
    }
}
