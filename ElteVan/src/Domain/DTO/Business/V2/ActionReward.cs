/*
 * Abstract base for action rewards; its converter picks the subtype from ActionType.
 */
using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
	[JsonConverter(typeof(ActionRewardConverter))]
	public abstract class ActionReward
	{
		protected ActionReward ()
		{
		}

		public abstract ActionRewardType ActionType { get; }

		public String Name { get; set; }


		public string Message { get; set; }
	}
}
