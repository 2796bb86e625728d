/*
 * An auth response pairing a RewardMember summary with an array of ActionReward entries.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class OverviewResponse : AuthResponse
	{
		public OverviewResponse () { }

		public DTO.Business.V2.RewardMember Overview { get; set; }
		public DTO.Business.V2.ActionReward[] Rewards { get; set; }
	}
}
