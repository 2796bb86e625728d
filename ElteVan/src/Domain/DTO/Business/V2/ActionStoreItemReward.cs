/*
 * Store-item reward that reports ActionType StoreItem and carries the PurchasedReward it refers
 * to.
 */
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    [JsonConverter(typeof(User.V2.StandardConverter))]
	public class ActionStoreItemReward : ActionReward
	{
		public ActionStoreItemReward ()
		{
		}

		public override ActionRewardType ActionType
		{
			get
			{
				return ActionRewardType.StoreItem;
			}
		}

		public PurchasedReward Reward { get; set; }
	}
}
