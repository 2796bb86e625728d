/*
 * Beacon search request: the filter DTO plus Skip and Take, which BeaconSearch derives from page
 * number and size.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class BeaconSearchRequest : BusinessRequestWithAuth
    {
        public BeaconSearchRequest()
        {
        }


        public BeaconSearchDTO Search { get; set; }

        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
