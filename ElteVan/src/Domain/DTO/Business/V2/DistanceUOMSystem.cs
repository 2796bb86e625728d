/*
 * Unit system for the radius and distances in location and event requests.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum DistanceUOMSystem
	{
		Imperial,
		Metric
	}
}
