/*
 * Message categories: System is 0, then Notification and News.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum MessageType
	{
		System,
		Notification,
		News
	}
}
