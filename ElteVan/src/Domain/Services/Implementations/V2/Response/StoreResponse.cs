/*
 * Reward store contents: categories, items and item types, with a TotalItems count held apart from
 * the Items list.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class StoreResponse : SimpleResponse
	{
		public StoreResponse () { }

		public List<DTO.Business.V2.RewardCategory> Categories { get; set; }
		public List<DTO.Business.V2.RewardItem> Items { get; set; }
		public List<DTO.Business.V2.RewardType> ItemTypes { get; set; }
		public int TotalItems { get; set; }
	}
}
