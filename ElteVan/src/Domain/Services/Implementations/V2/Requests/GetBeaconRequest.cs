/*
 * Looks up one beacon by proximity ID, Major and Minor, the same three values Beacon.Equals
 * compares.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class GetBeaconRequest : BusinessRequestWithAuth
    {
        public GetBeaconRequest()
        {
        }

        public string ProximityID { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
    }
}
