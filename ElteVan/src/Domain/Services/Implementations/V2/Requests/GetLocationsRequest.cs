/*
 * A paged search for a business's locations near coordinates or a postal code within a radius,
 * optionally limited to one group.
 */
using System;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetLocationsRequest : BusinessRequest
	{
		public GetLocationsRequest () { }


		public double? Latitude { get; set; }
		public double? Longitude { get; set; }
		/// <summary>
		/// DistanceUOMSystem and RadiusUOM are set independently, and nothing here keeps them
		/// equal.
		/// </summary>
		public DTO.Business.V2.DistanceUOMSystem DistanceUOMSystem { get; set; }
		public string PostalCode { get; set; }
		public double Radius { get; set; }
		public DTO.Business.V2.DistanceUOMSystem RadiusUOM { get; set; }
		public int Skip { get; set; }
		public int Take { get; set; }
		public Guid? GroupID { get; set; }
	}
}
