/*
 * Visual states a GUI control can be in: standard, focused or depressed.
 */
namespace ElteVan.GUI.Models {
	public enum GUIComponentState {
		Standard,
		Focused,
		Depressed
	}

}
