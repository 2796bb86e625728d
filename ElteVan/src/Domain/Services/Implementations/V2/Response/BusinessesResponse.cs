/*
 * One list of business details, plus a TotalRecords count held apart from the list's own length.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class BusinessesResponse : SimpleResponse
	{
		public BusinessesResponse () { }
		public int TotalRecords { get; set; }
		public List<DTO.Business.V2.BusinessDetails> Businesses { get; set; }
	}
}
