/*
 * Adds one typed payload to the shared DomainResponse result fields.
 */
namespace ElteVan.Domain.DTO.Core
{
    public class DomainPayloadResponse<T> : DomainResponse
    {
        public DomainPayloadResponse()
            : base()
        {
        }

        public T Payload { get; set; }
    }
}
