/*
 * Notification setting kinds, numbered 0 to 6 from Email to Expiration.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum NotificationSettingType
	{
		Email,
		Phone,
		Location,
		News,
		Event,
		Promotion,
		Expiration
	}
}
