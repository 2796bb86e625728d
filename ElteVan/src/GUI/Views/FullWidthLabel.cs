/*
 * Rescales one centered, non-wrapping label's font on each layout pass so its text spans the
 * layout's width.
 */
using System;

using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class FullWidthLabel : AbsoluteLayout
	{
		double _fontSize;
		public FullWidthLabel()
		{
			Children.Add(Label);
		}

		Label _label;
		public Label Label {
			get {
				if (_label == null) {
					_label = new Label() {
						HorizontalTextAlignment = TextAlignment.Center,
						Text = "1234567",
						LineBreakMode = LineBreakMode.NoWrap
					};
				}
				return _label;
			}
		}
			
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);

			int labelFontSize = (int)Label.FontSize;

			var size = Label.Measure (double.MaxValue, double.MaxValue);
			// The size scales by the ratio of available width to measured text width; for example,
			// size 20 measuring 100 wide in a 250 wide layout becomes 50.
			labelFontSize = (int)(labelFontSize * (width / size.Request.Width));

			App.LoggerService.WriteMessage ("Label width: " + _label.Width);
			App.LoggerService.WriteMessage ("Font Size: " + labelFontSize);

			// The font is only applied when it differs by more than one point from the last
			// applied size.
			if (Math.Abs(labelFontSize - _fontSize) > 1) {
				App.LoggerService.WriteMessage ("SETTING FONT " + Label.Text);
				_fontSize = labelFontSize;
				Label.FontSize = _fontSize;
			}
		}
	}
}
