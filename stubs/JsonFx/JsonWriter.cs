// Stand-in for JsonFx.Json.JsonWriter and JsonWriterSettings (JsonFx 1.x), handing on to
// Newtonsoft.Json.
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriterSettings
    {
        public bool PrettyPrint { get; set; }

        public string Tab { get; set; } = "\t";

        public string NewLine { get; set; } = System.Environment.NewLine;
    }

    public class JsonWriter
    {
        private readonly StringBuilder output;

        private readonly JsonWriterSettings settings;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings)
        {
            this.output = output;
            this.settings = settings;
        }

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public void Write(object value)
        {
            var sw = new StringWriter(output) { NewLine = settings.NewLine };
            var writer = new JsonTextWriter(sw);
            if (settings.PrettyPrint)
            {
                writer.Formatting = Formatting.Indented;
                // Indents with Tab's first character, repeated Tab.Length times, where JsonFx
                // writes the whole Tab string, so a mixed Tab indents differently.
                writer.Indentation = settings.Tab.Length;
                writer.IndentChar = settings.Tab.Length > 0 ? settings.Tab[0] : ' ';
            }
            JsonSerializer.CreateDefault().Serialize(writer, value);
            writer.Flush();
        }
    }
}
