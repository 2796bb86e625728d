/*
 * Point source kinds, numbered from Purchase at 0 to SocialSharing at 5.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum PointSourceType
	{
		Purchase,
		Location,
		Birthday,
		Joining,
		Keyword,
		SocialSharing
	}
}
