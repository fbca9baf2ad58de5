/*
 * A string-keyed bag of arbitrary values that forwards IDictionary members to a public Dictionary
 * and converts to and from JSON through JsonText. It is more forgiving than Dictionary: the
 * indexer returns null for a missing key, Add overwrites instead of throwing on a duplicate, and
 * Query<T> returns default(T) when the key is absent.
 */
using System.Collections;
using System.Collections.Generic;

namespace CybeLia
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
    }
}
