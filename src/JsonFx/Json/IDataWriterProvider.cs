/*
 * Finds a writer by file extension, or by accept and content type headers, and also exposes a
 * default writer.
 */
using System.Diagnostics.CodeAnalysis;
namespace JsonFx.Json
{
	public interface IDataWriterProvider
	{
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		IDataWriter DefaultDataWriter
		{
			get;
		}
		IDataWriter Find(string extension);
		IDataWriter Find(string acceptHeader, string contentTypeHeader);
	}
}
