/*
 * A query for per-day calendar summaries over a Start to End range, scoped by store or store
 * group, or by a latitude and longitude with a radius in a chosen unit system, and optionally
 * filtered by event type identifiers.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetCalendarSummaryRequest : BusinessRequest
	{
		public Guid? StoreID { get; set; }
		public Guid? StoreGroupID { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		/// <summary>
		/// Latitude and Longitude are nullable, so an unset coordinate stays distinct from zero.
		/// </summary>
		public double? Latitude { get; set; }
		public double? Longitude { get; set; }
		public DTO.Business.V2.DistanceUOMSystem RadiusUOMSystem { get; set; }
		public double Radius { get; set; }
		public DTO.Business.V2.CalendarEventsQuery EventsQueryOption { get; set; }
		public List<Guid> EventTypeIds { get; set; }
	}
}
