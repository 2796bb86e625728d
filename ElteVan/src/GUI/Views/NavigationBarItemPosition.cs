/*
 * Positions in the navigation bar, matching its left, center and right items.
 */
namespace ElteVan.GUI.Views {
	public enum NavigationBarItemPosition {

		Left,
		Center,
		Right
        
	}

}
