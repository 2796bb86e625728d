/*
 * Returns a list of Media items with the shared success and error fields.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class MediaResponse : SimpleResponse
	{
		public MediaResponse () { }

		public List<DTO.Business.V2.Media> Media { get; set; }
	}
}
