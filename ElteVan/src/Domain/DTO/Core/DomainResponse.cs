/*
 * Result envelope: success flag, response code enum, message text and a numeric error code.
 */
namespace ElteVan.Domain.DTO.Core
{
    public class DomainResponse
    {
        public bool Success { get; set; }
        public DomainResponseCode Code { get; set; }
        public string Message { get; set; }
        public int ErrorCode { get; set; }
    }
}
