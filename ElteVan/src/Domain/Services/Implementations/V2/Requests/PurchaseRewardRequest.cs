/*
 * An authenticated reward purchase carrying a quantity, a price, a shipping address and two reward
 * identifiers, RewardID and RewardXID.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class PurchaseRewardRequest : BusinessRequestWithAuth
	{
		public PurchaseRewardRequest () { }
		public string RewardID { get; set; }
		public int Quantity { get; set; }
		public DTO.Business.V2.Address ShippingAddress { get; set; }
		public string RewardXID { get; set; }
		public int Price { get; set; }
	}
}
