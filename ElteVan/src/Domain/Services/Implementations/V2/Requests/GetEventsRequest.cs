/*
 * Uses the same date, store and geographic scoping as GetCalendarSummaryRequest, and adds Skip and
 * Take paging and a FeaturesOnly flag.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetEventsRequest : BusinessRequest
	{
		public Guid? StoreID { get; set; }
		public Guid? StoreGroupID { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		/// <summary>
		/// Nothing here sets defaults, so both paging values start at zero.
		/// </summary>
		public int Skip { get; set; }
		public int Take { get; set; }
		public double? Latitude { get; set; }
		public double? Longitude { get; set; }
		public DTO.Business.V2.DistanceUOMSystem RadiusUOMSystem { get; set; }
		public double Radius { get; set; }
		public DTO.Business.V2.CalendarEventsQuery EventsQueryOption { get; set; }
		public List<Guid> EventTypeIds { get; set; }
		public Boolean FeaturesOnly { get; set; }

	}
}
