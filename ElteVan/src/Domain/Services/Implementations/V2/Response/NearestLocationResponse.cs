/*
 * Nearest-location reply with one Location and a TotalLocations count.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class NearestLocationResponse : SimpleResponse
	{
		public NearestLocationResponse()
		{
		}

		public int TotalLocations { get; set; }
		public Location Location { get; set; }
	}
}
