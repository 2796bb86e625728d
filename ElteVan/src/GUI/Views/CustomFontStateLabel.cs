/*
 * A state label that can report whether its font family is the stylesheet's regular or bold font.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class CustomFontStateLabel : StateLabel
	{
		public CustomFontStateLabel() : base()
		{
		}

		protected override void OnPropertyChanged(string propertyName) 
		{
			base.OnPropertyChanged(propertyName);
		}

		public bool isUsingDefaultFont() {

			if (FontFamily == AppStylesheet.FontFromKey("Regular") || (FontFamily == AppStylesheet.FontFromKey("Bold"))){
				return true;
			}
			return false;
		}
	}
}
