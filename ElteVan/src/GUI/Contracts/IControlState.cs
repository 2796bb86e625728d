/*
 * Contract pairing a control's GUIComponentState with a separate enabled flag, both settable.
 */
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Contracts {

	public interface IControlState {

		GUIComponentState State { get; set; }

		bool Enabled { get; set; }
		
	}

}
