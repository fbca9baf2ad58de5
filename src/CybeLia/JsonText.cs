/*
 * Static entry points that turn JSON text into objects with JsonTextReader and objects into text
 * with JsonTextWriter.
 */
namespace CybeLia
{
    public class JsonText
    {
        public static object Deserialize(string jsonText)
        {
            return new JsonTextReader(jsonText).Decode();
        }
        public static T Deserialize<T>(string jsonText)
        {
            object result = Deserialize(jsonText);
            // A null result gives default(T); any other result is cast directly and throws if its
            // runtime type doesn't match T.
            if(result == null)
            {
                return default(T);
            }
            return (T)result;
        }
        public static string Serialize(object v)
        {
            return new JsonTextWriter().Encode(v);
        }
    }
}
