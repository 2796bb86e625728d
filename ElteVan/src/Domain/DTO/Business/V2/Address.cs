/*
 * Holds a location's postal address and position, and formats the address as one line that leaves
 * out blank parts.
 */
using System.Linq;

namespace ElteVan.Domain.DTO.Business.V2
{
    /// <summary>
    /// Postal address with its position; DistanceFromUser is in the DistanceUOMSystem units.
    /// </summary>
    public class Address
    {
		public Address ()
		{
		}

		public string Name { get; set; }
		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string PostalCode { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double? DistanceFromUser { get; set; }
		public DistanceUOMSystem DistanceUOMSystem { get; set; }

		public override string ToString ()
		{
			// Blank parts are dropped before each join, so City "C", State "" and PostalCode "P"
			// give "C P"; Name is never part of the text.
			var cityLine = string.Join (" ", new[] { City, State, PostalCode }.Where (s => !string.IsNullOrWhiteSpace (s)));
			return string.Join (", ", new[] { Line1, Line2, cityLine }.Where (s => !string.IsNullOrWhiteSpace (s)));
		}
    }
}
