/*
 * An authenticated request that submits a code, together with its CodeType and CodeSource, under a
 * business program.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class GetPointsRequest : BusinessRequestWithAuth
	{
		public GetPointsRequest () { }

		public string Code { get; set; }
		public DTO.Business.V2.CodeType CodeType { get; set; }
		public DTO.Business.V2.CodeSource CodeSource { get; set; }
	}
}
