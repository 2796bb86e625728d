/*
 * Sort fields that GetBusinesses and GetMedia accept for ordering results.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum BusinessSort
	{
		Name,
		Distance,
		Newest,
		Popular
	}
}
