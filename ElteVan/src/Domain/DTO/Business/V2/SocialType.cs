/*
 * Social link kinds, numbered 0 to 2 starting at Website.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum SocialType
	{
		Website,
		Facebook,
		Twitter
	}
}
