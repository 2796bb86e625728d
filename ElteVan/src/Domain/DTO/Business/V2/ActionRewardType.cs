/*
 * Two kinds of action reward: points or a store item.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum ActionRewardType
	{
		Point,
		StoreItem
	}
}
