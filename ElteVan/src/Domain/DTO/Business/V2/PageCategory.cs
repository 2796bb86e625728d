/*
 * Page categories numbered 1 to 6, so zero names no member.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum PageCategory
	{
		Overview = 1,
		Message = 2,
		Reward = 3,
		Event = 4,
		Location = 5,
		WebPage = 6
	}
}
