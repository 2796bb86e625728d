/*
 * Touch phases a GUI element can report: began, cancelled, moved and ended.
 */
namespace ElteVan.GUI.Models {
	public enum GUITouchState {
		Began,
		Cancelled,
		Moved,
		Ended
	}

}
