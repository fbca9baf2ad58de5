/*
 * Wraps JsonFx text JSON and the Lib.FastJson binary format behind one set of calls. Byte input
 * goes to FastJson when Lib.FastJson.IsFastJson accepts it; otherwise it is decoded as UTF-8 JSON
 * text. Null or empty input yields null or default instead of reaching a parser.
 */
using System.Text;
using JsonFx.Json;

namespace Swift
{
    public static class SerializeUtil
    {
        public static object BinaryDeserialize(byte[] rawBytes)
        {
            if (rawBytes == null)
                return null;

            // The untyped overload always asks FastJson for a Dictionary<string, object>, while
            // the JSON text path returns whatever JsonReader produces.
            if (Lib.FastJson.IsFastJson(rawBytes))
                return Lib.FastJson.BinaryDeserialize<System.Collections.Generic.Dictionary<string, object>>( rawBytes );

            string str = Encoding.UTF8.GetString(rawBytes);
            return JsonReader.Deserialize(str);
        }

        public static T BinaryDeserialize<T>(byte[] rawBytes)
        {
            if (rawBytes == null)
                return default(T);

            if (Lib.FastJson.IsFastJson(rawBytes))
                return Lib.FastJson.BinaryDeserialize<T>(rawBytes);

            string str = Encoding.UTF8.GetString(rawBytes);
            return JsonReader.Deserialize<T>(str);
        }

        public static void BinarySerialize(string filepath, object rawOb)
        {
            // Nothing is written for a null object, an empty path or a null result from FastJson.
            if (rawOb == null || string.IsNullOrEmpty(filepath))
                return;

            byte[] data = Lib.FastJson.BinarySerialize(rawOb, true, 1024 * 1024);
            if (data != null)
                System.IO.File.WriteAllBytes(filepath, data);
        }

        public static object Deserialize(string txt)
        {
            if (string.IsNullOrEmpty(txt))
                return null;
            return JsonReader.Deserialize(txt);
        }

        public static T Deserialize<T>(string txt)
        {
            if (string.IsNullOrEmpty(txt))
                return default(T);
            return JsonReader.Deserialize<T>(txt);
        }

        public static string Serialize(object o)
        {
            return JsonWriter.Serialize(o);
        }

        public static string Serialize(object o, int indent)
        {
            string s = string.Empty;
            // An integer indent becomes that many spaces, used as the pretty-print tab unit;
            // newlines are always a bare line feed.
            for (int i = 0; i < indent; i++) s += " ";
            return Serialize(o, s);
        }

        public static string Serialize(object o, string indent)
        {
            StringBuilder sb = new StringBuilder();
            JsonWriterSettings settings = new JsonWriterSettings();
            settings.PrettyPrint = true;
            settings.Tab = indent;
            settings.NewLine = "\n";
            JsonWriter jw = new JsonWriter(sb, settings);
            jw.Write(o);
            return sb.ToString ();
        }


    }
}
