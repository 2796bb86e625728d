/*
 * Returns a list of per-day calendar summaries with the success and error fields every
 * SimpleResponse has.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class GetCalendarSummaryResponse : SimpleResponse
	{
		public GetCalendarSummaryResponse () { }

		public List<DTO.Business.V2.CalendarDaySummary> DaySummaries { get; set; }
	}
}
