/*
 * Adds no fields; the outcome and any reissued tokens come from AuthResponse.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class SaveUserSettingsResponse : AuthResponse
	{
		public SaveUserSettingsResponse () { }
	}
}
