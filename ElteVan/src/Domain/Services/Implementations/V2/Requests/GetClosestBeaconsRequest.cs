/*
 * Asks for HowMany nearby beacons around a point whose coordinates are decimals, not doubles.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class GetClosestBeaconsRequest:SimpleRequest
    {
        public GetClosestBeaconsRequest()
        {
        }
        public int HowMany { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude{ get; set; }
    }
}
