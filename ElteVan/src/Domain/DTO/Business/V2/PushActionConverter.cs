/*
 * Reads push action JSON as PushMessage when Type is 1 and as PushNavigationAction when Type is 0;
 * any other value gives null. A JSON null token returns null before anything is loaded. Writing
 * passes the object through JObject unchanged. CanConvert accepts types derived from PushAction by
 * asking the resolved ITypeMethods.
 */
using System;
using Autofac;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElteVan.Domain.DTO.Business.V2
{
	public class PushActionConverter : JsonConverter
	{
		public PushActionConverter ()
		{
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			var o = JObject.FromObject (value);

			o.WriteTo (writer);
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;

			var o = JObject.Load (reader);

			if (o != null)
			{
				if((int)o["Type"] == 1)
				{
					return o.ToObject<PushMessage>(serializer);
				}
				else if ((int)o["Type"] == 0)
				{
					return o.ToObject<PushNavigationAction> (serializer);
				}
			}

			return null;
		}

		public override bool CanConvert (Type objectType)
		{
			var typeMethods = App.Container.Resolve<ITypeMethods> ();

			return typeMethods.IsAssignableFrom<PushAction> (objectType);
		}
	}
}
