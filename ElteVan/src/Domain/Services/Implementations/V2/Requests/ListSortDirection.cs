/*
 * Enum giving the two sort directions for a list, ascending or descending.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests {

	public enum ListSortDirection {
		
		Ascending,
		
		Descending
	}

}
