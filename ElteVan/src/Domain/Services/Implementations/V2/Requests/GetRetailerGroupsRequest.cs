/*
 * Retailer groups request that adds no fields to SimpleRequest.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetRetailerGroupsRequest : SimpleRequest
	{
		public GetRetailerGroupsRequest ()
		{
		}
	}
}
