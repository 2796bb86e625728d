/*
 * An auth response with purchased rewards, their reward types, a TotalRecords count and two point
 * figures, total and available. All are separate fields, and nothing here keeps them consistent.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class RewardsResponse : AuthResponse
	{
		public RewardsResponse () { }

		public List<DTO.Business.V2.PurchasedReward> Rewards { get; set; }
		public List<DTO.Business.V2.RewardType> ItemTypes { get; set; }
		public int TotalRecords { get; set; }
		public int TotalPoints { get; set; }
		public int AvailablePoints { get; set; }
	}
}
