/*
 * Looks up a reader by the string in a content type header.
 */
namespace JsonFx.Json
{
	public interface IDataReaderProvider
	{
		IDataReader Find(string contentTypeHeader);
	}
}
