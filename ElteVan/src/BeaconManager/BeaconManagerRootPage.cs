using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;

namespace ElteVan.BeaconManager
{
	/// <summary>
	/// The staff app's main page: the admin navigation host around the beacon list.
	/// </summary>
	public class BeaconManagerRootPage : AdminRootPage
	{
		public BeaconManagerRootPage (INavigationPage page)
			: base (page)
		{
		}
	}
}
