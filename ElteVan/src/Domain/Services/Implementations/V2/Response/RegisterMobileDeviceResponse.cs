/*
 * Adds nothing to AuthResponse; success, errors and any reissued tokens are all it returns.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class RegisterMobileDeviceResponse : AuthResponse
	{
		public RegisterMobileDeviceResponse ()
		{}


	}
}
