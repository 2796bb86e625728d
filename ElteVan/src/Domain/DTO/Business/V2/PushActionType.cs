/*
 * Kinds of push action: navigation or message, numbered 0 and 1.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum PushActionType
	{
		Navigation,
		Message
	}
}
