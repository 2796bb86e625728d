/*
 * Returns a list of events plus a TotalRecords count held apart from the list length.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class GetEventsResponse : SimpleResponse
	{
		public GetEventsResponse () { }

		public List<DTO.Business.V2.Event> Events { get; set; }
		public int TotalRecords { get; set; }
	}
}
