/*
 * Deserializes text into an object of a requested Type and reports its content type.
 */
using System;
using System.IO;
namespace JsonFx.Json
{
	public interface IDataReader
	{
		string ContentType
		{
			get;
		}
		object Deserialize(TextReader input, Type data);
	}
}
