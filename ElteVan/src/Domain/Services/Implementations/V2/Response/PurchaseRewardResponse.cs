/*
 * An auth response with the purchased reward and a PointsRemaining figure.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class PurchaseRewardResponse : AuthResponse
	{
		public PurchaseRewardResponse () { }

		public DTO.Business.V2.PurchasedReward Reward { get; set; }
		public int PointsRemaining { get; set; }
	}
}
