/*
 * How a profile option is shown: radio buttons or a drop-down.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum OptionDisplayType
	{
		Radio,
		DropDown
	}
}
