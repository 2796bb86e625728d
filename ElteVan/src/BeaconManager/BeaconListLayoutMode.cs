/*
 * Layout modes for the beacon list: unset, in range, or search.
 */
namespace ElteVan.BeaconManager
{
	public enum BeaconListLayoutMode 
	{
		NotSet,
		InRange,
		Search
	}
}
