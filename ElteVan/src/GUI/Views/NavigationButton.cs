/*
 * Builds a navigation button that shows one state image from the given source, with a transparent
 * pressed background and its badge hidden.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class NavigationButton : BadgedStateButton
	{
		public NavigationButton(ImageSource source)
		{

			Image = new StateImage();
			Image.StandardImageSource = source;
			DepressedBackgroundColor = Color.Transparent;
            GetBadge().IsVisible = false;

			ContentView = Image;

		}

		public StateImage Image { get; set; }

	}

}
