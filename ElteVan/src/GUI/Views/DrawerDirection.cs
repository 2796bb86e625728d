/*
 * Direction a drawer opens from; Left is the sole member.
 */
namespace ElteVan.GUI.Views {
	public enum DrawerDirection {
		Left
	}

}
