/*
 * Check-in/out reply with a message, push action type, target page, beacon identifier and check-in
 * ID. Its first three property names are lowercase.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
    public class CheckInOutResponse:SimpleResponse
    {
        public CheckInOutResponse()
        {
        }
        public string message { get; set; }
        public PushActionType pushType { get; set; }
        public PageCategory navPage { get; set; }
        public string Identifier { get; set; }
        public string CheckInId { get; set; }
    }
}
