/*
 * Button whose content is a centered, stylesheet-styled label; Text reads and writes that lazily
 * created label.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class BadgedStateTextButton: BadgedStateButton
	{
		private CustomFontStateLabel _label;

		public BadgedStateTextButton()
		{
			HeightRequest = AppStylesheet.ButtonHeight;

			ContentView = Label;
			// A proportional position of 0.5, 0.5 with auto size centers the label in the absolute
			// layout, whatever size it measures to.
			AbsoluteLayout.SetLayoutFlags(Label, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(Label, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
		}

		public string Text{
			get { return Label.Text; }
			set { Label.Text = value; }
		}

		public CustomFontStateLabel Label{
			get{ 
				if (_label == null){
					// Standard and depressed colors are the same, so the text color does not
					// change when pressed.
					_label = new CustomFontStateLabel(){
						FontFamily = AppStylesheet.ButtonFont, 
						FontAttributes = AppStylesheet.ButtonFontAttribute, 
						FontSize = AppStylesheet.ButtonFontSize, 
						StandardColor = AppStylesheet.ButtonFontColor, 
						DepressedColor = AppStylesheet.ButtonFontColor, 
						VerticalTextAlignment = TextAlignment.Center,
						HorizontalTextAlignment = TextAlignment.Center
					};
				}
				return _label;
			}
		}
	}
}
