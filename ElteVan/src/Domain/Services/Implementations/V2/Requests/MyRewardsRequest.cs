/*
 * An authenticated, paged rewards request; Skip and Take start at zero.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class MyRewardsRequest : BusinessRequestWithAuth
	{
		public MyRewardsRequest () { }

		public int Skip { get; set; }
		public int Take { get; set; }
	}
}
