using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    /// <summary>
    /// Uses StandardConverter rather than the base type's converter, which would pick
    /// the type again when this subtype is read.
    /// </summary>
    [JsonConverter(typeof(User.V2.StandardConverter))]
	public class ActionPointReward : ActionReward
	{
		public ActionPointReward ()
		{
		}

		public override ActionRewardType ActionType
		{
			get
			{
				// Serialized as 0, the value ActionRewardConverter maps to ActionPointReward.
				return ActionRewardType.Point;
			}
		}

		public int Points { get; set; }
	}
}
