/*
 * Media kinds with explicit values 1, 2, 4 and 5; none is zero.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum MediaType
	{
		Image = 1,
		Video = 1 << 1,
		Audio = 1 << 2,
		WebLink = 5
	}
}
