/*
 * Notification channels: email, push notification, or location, numbered 0 to 2.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum NotificationType
	{
		Email,
		PushNotification,
		Location
	}
}
