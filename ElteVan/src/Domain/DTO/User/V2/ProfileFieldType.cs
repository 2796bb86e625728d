/*
 * Kinds of profile field value: text, date, or option.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	public enum ProfileFieldType
	{
		Text,
		Date,
		Option
	}
}
