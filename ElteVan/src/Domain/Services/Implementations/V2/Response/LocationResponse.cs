/*
 * Returns a single Location with the shared success and error fields.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class LocationResponse : SimpleResponse
	{
		public LocationResponse () { }
		public DTO.Business.V2.Location Location { get; set; }
	}
}
