/*
 * Lets a type read and write its own JSON through the reader and writer it is given.
 */
namespace JsonFx.Json
{
	public interface IJsonSerializable
	{
		void ReadJson(JsonReader reader);
		void WriteJson(JsonWriter writer);
	}
}
