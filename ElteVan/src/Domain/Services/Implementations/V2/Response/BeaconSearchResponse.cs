/*
 * Beacon search reply; on success BeaconSearch passes Beacons on as the payload.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
    public class BeaconSearchResponse : AuthResponse
    {
        public BeaconSearchResponse()
        {
        }


        public List<Beacon> Beacons { get; set; }
    }
}
