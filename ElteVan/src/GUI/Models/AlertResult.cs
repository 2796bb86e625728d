/*
 * Alert outcomes; OK and Button1 share the value 0, while Cancel and None are negative.
 */
namespace ElteVan.GUI.Models {
	
	public enum AlertResult {
		Cancel = -2,
		None = -1,
		OK = 0,
		Button1 = 0,
		Button2 = 1
	}

}
