/*
 * Same text button, but with the stylesheet's smaller height.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class SlimBadgedStateTextButton:BadgedStateTextButton
	{
		public SlimBadgedStateTextButton()
		{
			HeightRequest = AppStylesheet.SmallButtonHeight;
		}
	}
}
