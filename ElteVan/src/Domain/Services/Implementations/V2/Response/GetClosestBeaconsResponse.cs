/*
 * Reply holding the list of beacons returned for a closest-beacons request.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
    public class GetClosestBeaconsResponse:SimpleResponse
    {
        public GetClosestBeaconsResponse()
        {
        }

        public List<Beacon> Beacons { get; set; }
    }
}
