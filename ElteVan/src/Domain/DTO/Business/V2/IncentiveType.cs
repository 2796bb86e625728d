/*
 * Incentive kinds 0 to 12; the first twelve match ActivityType's names and values.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum IncentiveType
	{
		Keyword,
		Scan,
		Location,
		Joining,
		Purchase,
		Deal,
		OtherAction,
		Redemption,
		Birthday,
		SocialSharing,
		ManualAdjustment,
		CheckAdjustment,
		DelayedScan
	}
}
