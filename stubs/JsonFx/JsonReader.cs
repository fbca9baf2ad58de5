// Stand-in for JsonFx.Json.JsonReader (JsonFx 1.x), handing on to Newtonsoft.Json.
// Untyped results are plain values: objects Dictionary<string, object>, arrays object[], whole
// numbers int (long when they do not fit), other numbers double; dates stay strings.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    /// <summary>
    /// Both Deserialize calls share one settings object, so the converter is used wherever
    /// Newtonsoft's target type is exactly object, at the top level or inside T. It loads the value
    /// as a token, then rebuilds objects and arrays recursively from their members.
    /// </summary>
    public class JsonReader
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            Converters = { new PlainObjectConverter() },
        };

        public static object Deserialize(string value)
        {
            return JsonConvert.DeserializeObject<object>(value, settings);
        }

        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, settings);
        }

        /// <summary>
        /// Reads values typed object as plain values instead of JObject/JArray.
        /// </summary>
        private class PlainObjectConverter : JsonConverter
        {
            public override bool CanConvert(System.Type objectType)
            {
                return objectType == typeof(object);
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
            {
                return ToPlain(JToken.Load(reader));
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new System.NotSupportedException();
            }

            private static object ToPlain(JToken token)
            {
                switch (token.Type)
                {
                    case JTokenType.Object:
                        var dict = new Dictionary<string, object>();
                        foreach (var p in (JObject)token)
                        {
                            dict[p.Key] = ToPlain(p.Value);
                        }
                        return dict;
                    case JTokenType.Array:
                        var list = new List<object>();
                        foreach (var item in (JArray)token)
                        {
                            list.Add(ToPlain(item));
                        }
                        return list.ToArray();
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
}
