/*
 * Reads ActionReward JSON as a concrete subtype chosen by the numeric ActionType field: 0 gives
 * ActionPointReward, 1 gives ActionStoreItemReward, and any other value returns null. Writing
 * passes the object through JObject unchanged. CanConvert asks the ITypeMethods service resolved
 * from Autofac whether the type derives from ActionReward.
 */
using System;
using Autofac;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElteVan.Domain.DTO.Business.V2
{
	public class ActionRewardConverter : JsonConverter
	{
		public ActionRewardConverter ()
		{
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			var o = JObject.FromObject (value);

			o.WriteTo (writer);
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var o = JObject.Load (reader);

			if (o != null)
			{
				if ((int)o["ActionType"] == 0)
				{
					return o.ToObject<ActionPointReward> (serializer);
				}
				else if ((int)o["ActionType"] == 1)
				{
					return o.ToObject<ActionStoreItemReward> (serializer);
				}
			}

			return null;
		}

		public override bool CanConvert (Type objectType)
		{
			var typeMethods = App.Container.Resolve<ITypeMethods> ();

			return typeMethods.IsAssignableFrom<ActionReward> (objectType);
		}
	}
}
