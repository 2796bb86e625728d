/*
 * An authenticated, paged request for member activity in a business program.
 */
using ElteVan.Domain.Services.Implementations.V2.Requests;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetMemberActivityRequest : BusinessRequestWithAuth
	{
		/// <summary>
		/// Newest first and the first 50 records unless the caller changes them.
		/// </summary>
		public GetMemberActivityRequest() {
			SortDirection = ListSortDirection.Descending;
			Skip = 0;
			Take = 50;
		}

		/// <summary>
		/// Sets the same defaults as the parameterless constructor, then the business and program
		/// identifiers. The base constructors have already filled the device, build and push token
		/// fields.
		/// </summary>
		public GetMemberActivityRequest(string busID, string progID) {
			SortDirection = ListSortDirection.Descending;
			Skip = 0;
			Take = 50;
			BusinessID = busID;
			ProgramID = progID;
		}
		public ListSortDirection SortDirection { get; set; }
		public int Skip { get; set; }
		public int Take { get; set; }
	}
}
