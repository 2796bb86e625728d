/*
 * Scope of a calendar event request: all, one store, or by radius.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum CalendarEventsQuery
	{
		All,
		ForStore,
		ForRadiusClosest,
		ForRadiusAll
	}
}
