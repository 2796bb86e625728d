/*
 * Shows one home-screen image cell: a colored background panel with an image laid over it. Each of
 * the two is inset from the view's edges by its own stylesheet padding. The constructor installs
 * the in-app default stylesheet. A bound HomeCellModel that carries a stylesheet is merged over
 * those defaults. Stylesheet therefore stays non-null unless it is set to null directly, and
 * LayoutChildren relies on that.
 */
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Module.HomeImage
{
	public partial class HomeImageLayout : ContentView, IHomeModuleStyle
	{
		private HomeCellModelStylesheet _stylesheet;

		public HomeImageLayout ()
		{
			InitializeComponent ();

			Stylesheet = new HomeImageStylesheet ();

			// The image source follows the binding context's ImageSource property in both
			// directions.
			Image.SetBinding (global::Xamarin.Forms.Image.SourceProperty, new Binding ("ImageSource", BindingMode.TwoWay));
		}

		public HomeCellModelStylesheet Stylesheet {
			get {
				return _stylesheet;
			}
			set {
				//Merge existing in-app stylesheet with incoming theme/server stylesheet,
				//server/theme settings will overwrite app settings
				if (_stylesheet != null && value != null) {
					value = HomeCellModelStylesheet.MergeStylesheets (_stylesheet, value);
				}
					
				_stylesheet = value;
				if (_stylesheet != null) {
					this.HeightRequest = _stylesheet.Height.Value;
					Background.BackgroundColor = _stylesheet.GetBackgroundColor ();
				}
			}
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			var bm = this.BindingContext as HomeCellModel;

			if (bm != null && bm.Stylesheet != null) {
				this.Stylesheet = bm.Stylesheet;
			}
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			var bgPad = Stylesheet.GetBackgroundPadding ();
			var contentPad = Stylesheet.GetContentPadding ();

			var xPos = bgPad.Left;
			var yPos = bgPad.Top;
			var measuredWidth = width - bgPad.Left - bgPad.Right;
			var measuredHeight = height - bgPad.Top - bgPad.Bottom;

			// Both insets are measured from the full view, not nested inside each other. With
			// width 320 and background padding 10 on the left and right, the background spans x 10
			// to 310, whatever the content padding is.
			AbsoluteLayout.SetLayoutBounds (Background, new Rectangle (xPos, yPos, measuredWidth, measuredHeight));

			xPos = contentPad.Left;
			yPos = contentPad.Top;
			measuredWidth = width - contentPad.Left - contentPad.Right;
			measuredHeight = height - contentPad.Top - contentPad.Bottom;

			AbsoluteLayout.SetLayoutBounds (Image, new Rectangle (xPos, yPos, measuredWidth, measuredHeight));
		}

	}

}
