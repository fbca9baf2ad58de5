/*
 * Generic delegate that writes a value of type T to a JsonWriter.
 */
namespace JsonFx.Json
{
	public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
