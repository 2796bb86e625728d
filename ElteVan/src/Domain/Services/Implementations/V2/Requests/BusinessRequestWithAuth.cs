/*
 * An auth-carrying request with a program identifier; BusinessID comes from SimpleRequest, as it
 * does for BusinessRequest.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class BusinessRequestWithAuth : RequestWithAuth
	{
		public BusinessRequestWithAuth () { }
		public string ProgramID { get; set; }
	}
}
