// Stand-in for the XLabs.Serialization interfaces (XLabs is not served here): only the members
// the app's serializer implements through the string overloads.
using System;

namespace XLabs.Serialization
{
	public enum SerializationFormat
	{
		Json
	}

	public interface IJsonSerializer
	{
		SerializationFormat Format { get; }

		string Serialize<T> (T obj);

		T Deserialize<T> (string data);

		object Deserialize (string data, Type type);
	}
}
