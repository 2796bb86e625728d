/*
 * An auth response holding action rewards in a list named Reward, plus a text message.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class GetPointsResponse : AuthResponse
	{
		public GetPointsResponse () { }

		public List<DTO.Business.V2.ActionReward> Reward { get; set; }
		public string Message { get; set; }
	}
}
