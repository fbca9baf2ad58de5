/*
 * A string-keyed bag of arbitrary values that forwards IDictionary members to a public Dictionary
 * and converts to and from JSON through JsonText. It is more forgiving than Dictionary: the
 * indexer returns null for a missing key, Add overwrites instead of throwing on a duplicate, and
 * Query<T> returns default(T) when the key is absent.
 * The typed queries (QueryInt, QueryDbase, ...) convert: a missing key, or a value that does not
 * convert, gives the type's default; numbers, numeric strings and Float convert to each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CybeLia;

namespace Swift.Lib
{
    public class Dbase : IDictionary<string, object>
    {
        /// <summary>
        /// Public, so callers can change entries directly without going through these members.
        /// </summary>
        public Dictionary<string, object> data;
        public Dbase()
        {
            data = new Dictionary<string, object>();
        }

        public Dbase(string key, object value) : this()
        {
            data[key] = value;
        }

        public static string ToJson(Dbase db)
        {
            return JsonText.Serialize(db);
        }

        public static Dbase FromJson(string json)
        {
            return JsonText.Deserialize<Dbase>(json);
        }

        /// <summary>
        /// The cast unboxes directly: a stored int read as Query&lt;long&gt; throws
        /// InvalidCastException, and a stored null read as a value type throws
        /// NullReferenceException.
        /// </summary>
        public T Query<T>(string key)
        {
            object ret = null;
            if(TryGetValue(key, out ret))
            {
                return (T)ret;
            }
            return default(T);
        }

        public object this[string key]
        {
            get
            {
                return data.ContainsKey(key) ? data[key] : null;
            }
            set
            {
                data[key] = value;
            }
        }

        public ICollection<string> Keys => data.Keys;

        public ICollection<object> Values => data.Values;

        public int Count => data.Count;

        public bool IsReadOnly => ((ICollection<KeyValuePair<string, object>>)data).IsReadOnly;

        /// <summary>
        /// Same as the indexer setter: Add("a",1) then Add("a",2) leaves 2.
        /// </summary>
        public void Add(string key, object value)
        {
            data[key] = value;
        }

        public void Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// Only the key is compared; the pair's value is ignored.
        /// </summary>
        public bool Contains(KeyValuePair<string, object> item)
        {
            return ContainsKey(item.Key);
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, object>>)data).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return data.GetEnumerator();
        }

        public bool Remove(string key)
        {
            return data.Remove(key);
        }

        /// <summary>
        /// Removes by key whatever value is stored.
        /// </summary>
        public bool Remove(KeyValuePair<string, object> item)
        {
            return Remove(item.Key);
        }

        public bool TryGetValue(string key, out object value)
        {
            return data.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return data.GetEnumerator();
        }
    

        public int QueryInt(string key)
        {
            return ToType<int>(this[key]);
        }

        public long QueryLong(string key)
        {
            return ToType<long>(this[key]);
        }

        public string QueryString(string key)
        {
            return ToType<string>(this[key]);
        }

        public bool QueryBoolean(string key)
        {
            return ToType<bool>(this[key]);
        }

        public float QueryFloat(string key)
        {
            return ToType<float>(this[key]);
        }

        public Dbase QueryDbase(string key)
        {
            return ToType<Dbase>(this[key]);
        }

        public Dbase[] QueryDbaseArray(string key)
        {
            return ToType<Dbase[]>(this[key]);
        }

        public List<Dbase> QueryDbaseList(string key)
        {
            return ToType<List<Dbase>>(this[key]);
        }

        public T[] QueryArray<T>(string key)
        {
            return ToType<T[]>(this[key]);
        }

        public List<T> QueryList<T>(string key)
        {
            return ToType<List<T>>(this[key]);
        }

        public List<int> QueryIntList(string key)
        {
            return ToType<List<int>>(this[key]);
        }

        public virtual void Set(string key, object value)
        {
            data[key] = value;
        }

        public virtual void SetInt(string key, int value)
        {
            data[key] = value;
        }

        public virtual void SetNum(string key, Float value)
        {
            data[key] = value;
        }

        public virtual void SetString(string key, string value)
        {
            data[key] = value;
        }

        /// <summary>
        /// Copies db's entries over this one's (shallow: nested values are shared).
        /// </summary>
        public void ImportDbase(Dbase db)
        {
            foreach (var kv in db)
            {
                data[kv.Key] = kv.Value;
            }
        }

        public void ImportJson(string json)
        {
            ImportDbase(FromJson(json));
        }

        public override string ToString()
        {
            return ToJson(this);
        }

        /// <summary>
        /// Converts a stored value to T, as the typed queries do; null when it does not convert.
        /// </summary>
        public static T ToType<T>(object v)
        {
            if (v is T)
            {
                return (T)v;
            }
            object ret = ToType(v, typeof(T));
            return ret == null ? default(T) : (T)ret;
        }

        private static object ToType(object v, Type type)
        {
            if (v == null || type.IsInstanceOfType(v))
            {
                return v;
            }
            if (v is Float)
            {
                if (type == typeof(string))
                {
                    return v.ToString();
                }
                v = (double)(Float)v;
            }
            if (type == typeof(Float))
            {
                object d = ToType(v, typeof(double));
                return d == null ? null : (object)Float.New((double)d);
            }
            if (type == typeof(Dictionary<string, object>) && v is Dbase)
            {
                return ((Dbase)v).data;
            }
            if (type == typeof(Dbase))
            {
                var dict = v as IDictionary;
                if (dict == null)
                {
                    return null;
                }
                var db = new Dbase();
                foreach (DictionaryEntry kv in dict)
                {
                    db.data[kv.Key.ToString()] = kv.Value;
                }
                return db;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (!(v is IEnumerable) || v is string || v is IDictionary)
                {
                    return null;
                }
                Type elemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elemType));
                foreach (object item in (IEnumerable)v)
                {
                    object e = ToType(item, elemType);
                    list.Add(e == null && elemType.IsValueType ? Activator.CreateInstance(elemType) : e);
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array arr = Array.CreateInstance(elemType, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (!(v is IConvertible) || !typeof(IConvertible).IsAssignableFrom(type))
            {
                return null;
            }
            try
            {
                if (type.IsEnum)
                {
                    return Enum.ToObject(type, Convert.ToInt64(v, CultureInfo.InvariantCulture));
                }
                if (v is string && type != typeof(string) && type != typeof(bool) && type != typeof(char))
                {
                    // "12" and "1.5" both read as numbers, converted like the number would be
                    long l;
                    v = long.TryParse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)
                        ? (object)l : double.Parse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (InvalidCastException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }
    }
}
