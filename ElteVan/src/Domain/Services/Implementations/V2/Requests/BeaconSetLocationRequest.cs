/*
 * Request body that gives one beacon a location name and latitude and longitude, filled by
 * SetLocation.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class BeaconSetLocationRequest : BusinessRequestWithAuth
	{
		public BeaconSetLocationRequest()
		{
		}
		
		public string		BeaconID	{ get; set; }
        public string       LocationName { get; set; }
        public double       Latitude { get; set; }
        public double       Longitude { get; set; }
	
	}
}
