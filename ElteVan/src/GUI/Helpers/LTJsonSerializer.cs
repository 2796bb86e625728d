/*
 * Adapts Newtonsoft.Json's JsonConvert to the XLabs IJsonSerializer contract for string data.
 * Format reports JSON. The string-based Serialize and Deserialize overloads pass straight to
 * JsonConvert, with no per-call settings.
 */
using System;
using Newtonsoft.Json;
using XLabs.Serialization;
using System.IO;

namespace ElteVan.GUI.Helpers
{
	public class LTJsonSerializer : IJsonSerializer
	{
		#region ISerializer implementation

		public SerializationFormat Format {
			get {
				return SerializationFormat.Json;
			}
		}

		#endregion

		#region IJsonSerializer implementation

		/// <summary>
		/// Passes no settings object, so the output follows JsonConvert's default settings.
		/// </summary>
		public string Serialize<T> (T obj)
		{
			return JsonConvert.SerializeObject (obj);
		}

		/// <summary>
		/// The caller names the target type at compile time. Malformed data surfaces as the
		/// exception JsonConvert throws.
		/// </summary>
		public T Deserialize<T> (string data)
		{
			return JsonConvert.DeserializeObject<T> (data);
		}

		/// <summary>
		/// Used when the target type is known only at run time. The caller must cast the returned
		/// object.
		/// </summary>
		public object Deserialize (string data, System.Type type)
		{
			return JsonConvert.DeserializeObject (data, type);
		}

		#endregion

		public void Flush ()
		{
		}

		public void Serialize<T> (T obj, System.IO.Stream stream)
		{
			throw new NotImplementedException ();
		}

		public T Deserialize<T> (System.IO.Stream stream)
		{
			throw new NotImplementedException ();
		}

		public object Deserialize (System.IO.Stream stream, System.Type type)
		{
			throw new NotImplementedException ();
		}

		public byte[] SerializeToBytes<T> (T obj)
		{
			throw new NotImplementedException ();
		}

		public T Deserialize<T> (byte[] data)
		{
			throw new NotImplementedException ();
		}

		public object Deserialize (byte[] data, System.Type type)
		{
            throw new NotImplementedException();
		}
	}
}
