/*
 * Check-in/out request carrying a beacon, a check-in ID and an IsExit flag that tells the two
 * apart.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class CheckInOutRequest:RequestWithAuth
    {
        public CheckInOutRequest()
        {
        }
        public bool IsExit { get; set; }
        public Beacon Beacon { get; set; }
        public string CheckInId { get; set; }
    }
}
