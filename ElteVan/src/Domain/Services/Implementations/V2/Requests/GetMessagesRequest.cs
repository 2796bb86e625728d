/*
 * An authenticated, paged message query with a filter, a most-recent flag and optional category
 * identifiers; Skip and Take start at zero.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetMessagesRequest : BusinessRequestWithAuth
	{
		public GetMessagesRequest () { }

		public int Skip { get; set; }
		public int Take { get; set; }
		public DTO.Business.V2.MessageFilter Filter { get; set; }
		public bool MostRecent { get; set; }
		public List<string> CategoryIDs { get; set; }
	}
}
