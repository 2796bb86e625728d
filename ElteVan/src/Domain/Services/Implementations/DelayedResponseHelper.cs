/*
 * Waits half a second without blocking the caller, then hands the response to the callback; the
 * generic overload keeps the payload type for the callback.
 */
using System;
using System.Threading.Tasks;
using ElteVan.Domain.DTO.Core;

namespace ElteVan.Domain.Services.Implementations
{
    public class DelayedResponseHelper
    {
        public DelayedResponseHelper()
        {
        }

        public static async Task Delay(DomainResponse response, Action<DomainResponse> action)
        {
            await Task.Delay(500);
            action(response);
        }

        public static async Task Delay<T>(DomainPayloadResponse<T> response, Action<DomainPayloadResponse<T>> action)
        {
            await Task.Delay(500);
            action(response);
        }
    }
}
