/*
 * Looks up a single location by retailer store identifier, coordinates or postal code, with one
 * unit setting for the radius and another for distances.
 */
using ElteVan.Domain.DTO.Business.V2;
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetLocationRequest : SimpleRequest
	{
		public GetLocationRequest () { }

		public string RetailerStoreID { get; set; }
		/// <summary>
		/// The coordinates are nullable, so an absent position is not read as zero.
		/// </summary>
		public double? Latitude { get; set; }
		public double? Longitude { get; set; }
		public string PostalCode { get; set; }
		public DistanceUOMSystem RadiusUOM { get; set; }
		public DistanceUOMSystem DistanceUOMSystem { get; set; }
	}
}
