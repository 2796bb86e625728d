/*
 * A paged query of a business's reward store by category identifiers and an optional minimum and
 * maximum price. UserID here is a plain field, not auth data.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetStoreRequest : BusinessRequest
	{
		public GetStoreRequest () { }

		public List<string> CategoryIDs { get; set; }
		public int Skip { get; set; }
		public int Take { get; set; }
		public int? MinimumPrice { get; set; }
		public int? MaximumPrice { get; set; }
		public string UserID { get; set; }
	}
}
