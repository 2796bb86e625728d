/*
 * Adds nothing; the push token and RetailerAppDeviceID it carries are filled by the
 * RequestWithAuth constructor.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class RegisterMobileDeviceRequest : RequestWithAuth
	{
		public RegisterMobileDeviceRequest () { }
	}
}
