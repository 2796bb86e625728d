/*
 * Device platforms: Android 0, IPhone 1, WindowsPhone 3 and Web 4, with no member at 2.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum DeviceType
	{
		Android,
		IPhone,
		WindowsPhone = 3,
		Web
	}
}
