/*
 * Decodes JSON text into plain values: an object becomes a Dbase, an array a List<object>, a whole
 * number an int (a long when it does not fit), any other number a double. Parsing is Newtonsoft's;
 * dates stay strings.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Swift.Lib;

namespace CybeLia
{
    public class JsonTextReader
    {
        private readonly string text;

        public JsonTextReader(string text)
        {
            this.text = text;
        }

        public object Decode()
        {
            var reader = new Newtonsoft.Json.JsonTextReader(new StringReader(text));
            reader.DateParseHandling = DateParseHandling.None;
            return ToPlain(JToken.Load(reader));
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dbase db = new Dbase();
                    foreach (var p in (JObject)token)
                    {
                        db[p.Key] = ToPlain(p.Value);
                    }
                    return db;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (var item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    object v = ((JValue)token).Value;
                    if (v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue)
                    {
                        return (int)(long)v;
                    }
                    return v;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
