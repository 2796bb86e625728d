/*
 * Returns a list of Location objects; unlike the event and business responses, it has no total
 * count.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class LocationsResponse : SimpleResponse
	{
		public LocationsResponse () { }
		public List<DTO.Business.V2.Location> Locations { get; set; }
	}
}
