/*
 * Turns C# values into Lua source literals, and turns JSON text into objects through JsonFx.
 */
using JsonFx.Json;
using System;

namespace Swift
{
    public class LuaUtil
    {
        public static string Param2LuaCode(object v)
        {
            if (v == null)
            {
                return "nil";
            }

            if (v is string)
            {
                string s = v.ToString();
                // Backslashes are doubled first so the backslashes added by the later replacements
                // are not doubled again; for example, a"b becomes "a\"b".
                s = s.Replace("\\", "\\\\");
                s = s.Replace("\"", "\\\"");
                s = s.Replace("\n", "\\n");
                s = s.Replace("\r", "\\r");
                return "\"" + s + "\"";
            }

            if (v is bool)
            {
                return (bool)v ? "true" : "false";
            }

            // Numbers and any other type fall back to ToString, whose text is inserted into the
            // Lua code as is.
            return v.ToString();
        }

        public static string Object2LuaCode(object v)
        {
            // The object becomes JSON text and is then embedded as a quoted Lua string, not as a
            // Lua table.
            string json = JsonWriter.Serialize(v);
            return Param2LuaCode(json);
        }

        public static T Json2Object<T>(string json)
        {
            return JsonReader.Deserialize<T>(json);
        }
    }
}
