/*
 * Square toggle button that swaps between unchecked and checked images. Each click flips a private
 * flag and sets the state to Focused when checked or Standard when not, and the image shows the
 * source for that state.
 */
using Xamarin.Forms;

using ElteVan.GUI.Models;

namespace ElteVan.GUI.Views
{
	public class CheckBox: BadgedStateButton
	{
		private bool _checked;
		private StateImage _checkImage;

		public CheckBox()
		{
			WidthRequest = AppStylesheet.ButtonHeight;
			HeightRequest = AppStylesheet.ButtonHeight;
			StandardBackgroundColor = Color.Transparent;
			DepressedBackgroundColor = AppStylesheet.ColorFromKey ("TransluscentColor");
			// Focused stands for checked, so its background stays transparent like Standard; only
			// the pressed state is tinted.
			FocusedBackgroundColor = Color.Transparent;

			ContentView = CheckImage;

		    ClickedHandler = () =>
		    {
		        if (_checked)
		        {
		            _checked = false;
		            State = GUIComponentState.Standard;
		        }
		        else
		        {
		            _checked = true;
		            State = GUIComponentState.Focused;
		        }
		        return;
		    };
		}

		public StateImage CheckImage{
			get{ 
				if (_checkImage == null){
					_checkImage = new StateImage();
					_checkImage.WidthRequest = AppStylesheet.ButtonHeight;
					_checkImage.HeightRequest = AppStylesheet.ButtonHeight;
					_checkImage.StandardImageSource = ImageSource.FromFile("unchecked.png");
					_checkImage.FocusedImageSource = ImageSource.FromFile("checked.png");
				}
				return _checkImage;
			}
		}

		/// <summary>
		/// Read-only; only clicks change it.
		/// </summary>
		public bool IsChecked{
			get{ return _checked;}
		}
	}
}
