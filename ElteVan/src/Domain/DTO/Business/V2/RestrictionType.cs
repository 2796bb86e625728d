/*
 * Restriction kinds numbered 1 to 7, so zero matches no member.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum RestrictionType
	{
		Time = 1,
		Location = 2,
		Demogrphic = 3,
		Frequency = 4,
		Catalog = 5,
		Authorized = 6,
		Duration = 7
	}
}
