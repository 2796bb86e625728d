/*
 * Account claim providers, with the app's own ElteVan claim at 0.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum ClaimType
	{
		ElteVan,
		Facebook,
		Google,
		Twitter
	}
}
