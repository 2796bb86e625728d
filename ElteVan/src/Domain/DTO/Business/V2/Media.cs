/*
 * Named media item with a URI and a MediaType used for filtering.
 */
using System;
namespace ElteVan.Domain.DTO.Business.V2
{
	public class Media
	{
		public Media ()
		{
		}

		public string Name { get; set; }
		public Uri Uri { get; set; }
		public MediaType MediaType { get; set; }
		private DateTime Timestamp { get; set; }
	}
}
