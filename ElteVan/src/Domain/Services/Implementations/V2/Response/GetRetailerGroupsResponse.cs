/*
 * Reply listing retailer store groups as LocationGroup items.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class GetRetailerGroupsResponse : SimpleResponse
	{
		public GetRetailerGroupsResponse ()
		{
		}

		public List<LocationGroup> RetailerStoreGroups { get; set; }
	}
}
