/*
 * Returns the list of ways to earn with the shared success and error fields.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class WaysToEarnResponse : SimpleResponse
	{
		public WaysToEarnResponse () { }

		public List<DTO.Business.V2.WayToEarn> WaysToEarn { get; set; }
	}
}
