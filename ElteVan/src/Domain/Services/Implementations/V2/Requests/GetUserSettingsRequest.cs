/*
 * Carries only the inherited auth, device and build fields and adds none of its own.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetUserSettingsRequest : RequestWithAuth
	{
		public GetUserSettingsRequest () { }
	}
}
