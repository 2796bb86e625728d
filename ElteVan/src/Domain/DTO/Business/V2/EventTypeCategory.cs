/*
 * Event type categories; Default is zero, so an unset value reads as Default.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum EventTypeCategory
	{
		Default,
		PointEarning
	}
}
