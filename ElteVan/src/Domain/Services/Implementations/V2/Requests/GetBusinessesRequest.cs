/*
 * A paged, sorted and searchable query for businesses, which can be narrowed to a list of business
 * identifiers; it carries no user auth data.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetBusinessesRequest : SimpleRequest
	{
		public GetBusinessesRequest () { }

		/// <summary>
		/// No constructor sets defaults, so Take and Skip both start at zero unless the caller
		/// assigns them.
		/// </summary>
		public int Take { get; set; }
		public int Skip { get; set; }
		public DTO.Business.V2.BusinessSort SortField { get; set; }
		public ListSortDirection SortDirection { get; set; }
		public string Search { get; set; }
		public List<string> BusinessIDs { get; set; }

	}
}
