/*
 * Push action that only carries a message, and reports its Type as PushActionType.Message.
 */
using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    [JsonConverter(typeof(User.V2.StandardConverter))]
	public class PushMessage : PushAction
	{
		public PushMessage ()
		{
		}

		public override PushActionType Type
		{
			get
			{
				return PushActionType.Message;
			}
		}
	}
}
