/*
 * User activity kinds numbered 0 to 11, in the same order as IncentiveType.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum ActivityType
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
		CheckAdjustment
	}
}
