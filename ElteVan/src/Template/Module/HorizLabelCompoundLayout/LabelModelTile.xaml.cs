/*
 * Shows one labelled tile bound to a HomeCellModel: a badged button that fills the tile, with a
 * label laid over it. The tile starts from LabelTileHomeModelStylesheet and merges each bound
 * model's stylesheet over it. The result supplies the button and text colours and the paddings
 * read in LayoutChildren. Badge styling comes from the static
 * TemplateModuleHorizLabelCompoundLayoutStylesheet, label fonts come from AppStylesheet, and
 * clicks pass the current model to HomeModelButtonHelper.
 */
using ElteVan.GUI;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Module.HorizLabelCompoundLayout 
{
	public partial class LabelModelTile : ContentView, IHomeModuleStyle 
	{
		#region Private Member Variables

		private HomeCellModelStylesheet _stylesheet;

		#endregion

		#region Constructor

		public LabelModelTile ()
		{
			this.InitializeComponent ();

			// This is set before anything else so LayoutChildren has paddings to read; because
			// _stylesheet is still null, it is stored without merging.
			this.Stylesheet = new LabelTileHomeModelStylesheet();

			Label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("FeatureDisplayName", BindingMode.TwoWay));
			Button.SetBinding(BadgedStateButton.BadgeTextProperty, new Binding("BadgeText", BindingMode.TwoWay));

			Label.FontSize = AppStylesheet.ButtonFontSize;
			Label.FontFamily = AppStylesheet.ButtonFont;
			Label.FontAttributes = AppStylesheet.ButtonFontAttribute;

			Button.GetBadge().BadgeColor = TemplateModuleHorizLabelCompoundLayoutStylesheet.BadgeColor;
			Button.GetBadge().GetLabel().TextColor = Color.White;
			Button.GetBadge().GetLabel().FontSize = TemplateModuleHorizLabelCompoundLayoutStylesheet.BadgeFontSize;
			Button.GetBadge().GetLabel().FontFamily = TemplateModuleHorizLabelCompoundLayoutStylesheet.BadgeFont;
			Button.GetBadge().GetLabel().FontAttributes = TemplateModuleHorizLabelCompoundLayoutStylesheet.BadgeFontAttribute;

			this.Button.ClickedHandler = () => {
				var model = BindingContext as HomeCellModel;
				if( model != null ) {
					HomeModelButtonHelper.HandleClick( model );
				}
			};
		}

		#endregion

		#region IHomeModuleStyle implementation

		public HomeCellModelStylesheet Stylesheet {
			// A null on either side replaces the stylesheet outright, and a null value clears it;
			// otherwise the new value is merged over the current one.
			set {
				if( this._stylesheet == null || value == null ) {
					this._stylesheet = value;
				} else {
					this._stylesheet = HomeCellModelStylesheet.MergeStylesheets( this._stylesheet, value );
				}

				if( this._stylesheet != null ) {
					var bgColor = this._stylesheet.GetBackgroundColor();
					var depressedBgColor = AppStylesheet.DarkenedColorFromColor( bgColor );
					this.Button.StandardBackgroundColor = bgColor;
					this.Button.DepressedBackgroundColor = depressedBgColor;
					this.Label.StandardColor = this._stylesheet.GetTextColor();
					this.Label.DepressedColor = this._stylesheet.GetTextColor();
				}
			}
			get { return _stylesheet; }
		}

		#endregion

		#region View Life Cycle

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			var model = BindingContext as HomeCellModel;

			if (model != null && model.Stylesheet != null) {
				this.Stylesheet = model.Stylesheet;
			}

			// The button's context is set explicitly so that its BadgeText binding follows the
			// tile's model.
			Button.BindingContext = BindingContext;
		}

		// Mimics the layout of an AbsoluteLayout.
		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			var backgroundPadding = Stylesheet.GetBackgroundPadding ();
			var contentPadding = Stylesheet.GetContentPadding ();

			double adjustedX = backgroundPadding.Left;
			double adjustedY = backgroundPadding.Top;
			double adjustedWidth = width - backgroundPadding.Left - backgroundPadding.Right;
			double adjustedHeight = height - backgroundPadding.Top - backgroundPadding.Bottom;

			AbsoluteLayout.SetLayoutBounds (Button, new Rectangle (adjustedX, adjustedY, adjustedWidth, adjustedHeight));

			// The label's position subtracts the background padding back out, measuring from the
			// button's inset origin; for example, background left 4 and content left 10 give x 6,
			// and width 300 with content left and right of 10 gives a label 280 wide.
			adjustedX = -backgroundPadding.Left + contentPadding.Left;
			adjustedY = -backgroundPadding.Top + contentPadding.Top;
			adjustedWidth = width - contentPadding.Left - contentPadding.Right;
			adjustedHeight = height - contentPadding.Top - contentPadding.Bottom;

			AbsoluteLayout.SetLayoutBounds (Label, new Rectangle (adjustedX, adjustedY, adjustedWidth, adjustedHeight));
		}

		#endregion
	}
}
