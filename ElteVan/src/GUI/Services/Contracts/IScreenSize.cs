/*
 * Returns the device screen size, scaled, as a Xamarin.Forms Size.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Services.Contracts {
	public interface IScreenSize {

		Size GetScaledScreenSize();
	}


}
