/*
 * Draws a badge as a rounded background that fills the view, with a centered label on top. Each
 * layout pass sets the corner radius to half the shorter side, giving a circle when square and a
 * pill when wide. It also shrinks the font as the text grows past two characters.
 */
using Xamarin.Forms;
using ElteVan.GUI.Services.Contracts;
using Autofac;

namespace ElteVan.GUI.Views
{
	public class RoundedPointBadge : AbsoluteLayout
	{
		public RoundedPointBadge()
		{
			Children.Add(Background);
			AbsoluteLayout.SetLayoutFlags (Background, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (Background, new Rectangle(0, 0, 1, 1));
			Children.Add(Label);
			AbsoluteLayout.SetLayoutFlags (Label, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (Label, new Rectangle(0.5, 0.5, 1, 1));
		}

		private Label _label;
		public Label Label {
			get {
				if (_label == null) {
					_label = new Label ();
					_label.HorizontalTextAlignment = TextAlignment.Center;
					_label.VerticalTextAlignment = TextAlignment.Center;
				}
				return _label;
			}
		}

		private RoundedBoxView _background;
		public RoundedBoxView Background {
			get {
				if (_background == null) {
					_background = new RoundedBoxView ();
					_background.BackgroundColor = Color.Red;
				}
				return _background;
			}
		}

		protected override void OnChildMeasureInvalidated()
		{
			
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			var textMeasure = App.Container.Resolve<ITextMeasurement>();

			// For a 20x40 badge the scale is 20, so the radius is 10. "7" or "12" get font 10,
			// "123" gets 8 and "1234" gets about 6.7.
			var scale = height < width ? height : width;
			Background.CornerRadius = scale / 2;
			if (Label.Text != null && Label.Text.Length > 2) {
				if (Label.Text.Length == 3) {
					Label.FontSize = scale / 2.5;	
				}
				else {
					Label.FontSize = scale / 3;	
				}
			} else {
				Label.FontSize = scale / 2;
			}
		}
	}
}
