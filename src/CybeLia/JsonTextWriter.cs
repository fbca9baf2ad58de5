/*
 * Encodes plain values as compact JSON text: dictionaries as objects, other enumerables as
 * arrays, Float and the number types as numbers (invariant culture), anything else as a string.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;

namespace CybeLia
{
    /// <summary>
    /// Encode resets the one shared StringBuilder before writing, so each call's output stands
    /// alone, but calls on the same instance must not overlap.
    /// </summary>
    public class JsonTextWriter
    {
        private readonly StringBuilder sb = new StringBuilder();

        public string Encode(object v)
        {
            sb.Length = 0;
            Write(v);
            return sb.ToString();
        }

        private void Write(object v)
        {
            if (v == null)
            {
                sb.Append("null");
            }
            else if (v is string || v is char || v is Enum)
            {
                // Enums are written by name as quoted strings; for example,
                // BATTLE_HURT_TYPE.BHT_PHY becomes "BHT_PHY".
                sb.Append(JsonConvert.ToString(v.ToString()));
            }
            else if (v is bool)
            {
                sb.Append((bool)v ? "true" : "false");
            }
            else if (v is Float)
            {
                // Float's own ToString prints invariant decimal text, so it goes out as a bare
                // number; for example, 1.5 is written as 1.5.
                sb.Append(v.ToString());
            }
            else if (v is float || v is double)
            {
                // Tested ahead of IConvertible, which float and double also implement, so that
                // JsonConvert formats them as JSON numbers.
                sb.Append(JsonConvert.ToString(Convert.ToDouble(v)));
            }
            else if (v is IConvertible)
            {
                // Remaining convertible values, such as int, long and decimal, are printed in
                // invariant culture so the decimal point never depends on the locale.
                sb.Append(((IConvertible)v).ToString(CultureInfo.InvariantCulture));
            }
            else if (v is IDictionary)
            {
                // IDictionary and Dbase come before the IEnumerable branch, so that they become
                // objects rather than arrays.
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry kv in (IDictionary)v)
                {
                    // Keys always go through ToString and are quoted; for example, key 3 becomes
                    // "3".
                    WriteMember(kv.Key, kv.Value, ref first);
                }
                sb.Append('}');
            }
            else if (v is Swift.Lib.Dbase)
            {
                sb.Append('{');
                bool first = true;
                foreach (var kv in (Swift.Lib.Dbase)v)
                {
                    WriteMember(kv.Key, kv.Value, ref first);
                }
                sb.Append('}');
            }
            else if (v is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)v)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    Write(item);
                }
                sb.Append(']');
            }
            else
            {
                // Anything else falls back to its ToString, written as a quoted string.
                sb.Append(JsonConvert.ToString(v.ToString()));
            }
        }

        /// <summary>
        /// first is passed by reference from the caller's loop, so a comma goes before every member
        /// except the first.
        /// </summary>
        private void WriteMember(object key, object value, ref bool first)
        {
            if (!first)
            {
                sb.Append(',');
            }
            first = false;
            sb.Append(JsonConvert.ToString(key.ToString()));
            sb.Append(':');
            Write(value);
        }
    }
}
