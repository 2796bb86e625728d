/*
 * Adds a program identifier to the business and device data that every SimpleRequest fills in when
 * it is constructed.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class BusinessRequest : SimpleRequest
	{
		public BusinessRequest () { }

		public string ProgramID { get; set; }
	}
}
