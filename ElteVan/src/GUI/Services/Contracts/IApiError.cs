/*
 * Error returned by the API, exposing its message string and integer code.
 */
using ElteVan.Domain.DTO.Core;

namespace ElteVan.GUI.Services.Contracts {
    public interface IApiError {
        string GetErrorMsg();
		int GetErrorCode();
    }

}
