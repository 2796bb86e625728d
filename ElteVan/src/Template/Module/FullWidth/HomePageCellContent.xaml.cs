/*
 * Renders one full-width home row bound to a HomeCellModel: a button with an optional background
 * image, a badged image, and one or two labels. Fonts come from TemplateModuleFullWidthStylesheet
 * through SetStylesheet, while colours, height, paddings and spacing come from a
 * HomeCellModelStylesheet that starts as FullWidthModuleStylesheet and has each bound model's
 * stylesheet merged over it. When the binding context changes, the view applies the model's
 * stylesheet and visibility, adds or removes the background image, and moves its PropertyChanged
 * subscription to the new model so later IsVisible changes fade the row in or out. LayoutChildren
 * then places each child by hand from the stylesheet's paddings and spacing.
 */
using System;
using System.ComponentModel;
using ElteVan.GUI;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace ElteVan.Template.Module.FullWidth 
{
	public partial class HomePageCellContent : ContentView, IHomeModuleStyle
	{
		#region Tracking

		public static readonly string TrackingCategory = "Homepage";

		#endregion

		#region Private Member Variables

		private HomeCellModelStylesheet _stylesheet;

		/// <summary>
		/// Model whose PropertyChanged event this view is subscribed to, kept so the handler can be
		/// detached when the binding context changes.
		/// </summary>
		private INotifyPropertyChanged _observedModel;

		#endregion

		#region Constructor

		public HomePageCellContent ()
		{
			this.InitializeComponent ();

			// The button's own badge is hidden; badge text is shown on CellImage instead, bound
			// further down.
			this.GetCellButton ().CornerRadius = 0;
			this.GetCellButton ().GetBadge ().IsVisible = false;

			// Clicks read the binding context at click time, so a reused view acts on whichever
			// model it currently shows; contexts that are not a HomeCellModel are ignored.
			this.GetCellButton ().ClickedHandler = () => {
				var model = this.BindingContext as HomeCellModel;
				if (model != null) {
					HomeModelButtonHelper.HandleClick (model);
				}
			};

			this.GetCellLabel().HorizontalTextAlignment = TemplateModuleFullWidthStylesheet.TextAlign;
			this.GetCellLabel().SetBinding (Label.TextProperty, "PrimaryText", BindingMode.Default);

			this.GetSecondaryCellLabel().HorizontalTextAlignment = TemplateModuleFullWidthStylesheet.TextAlign;
			this.GetSecondaryCellLabel().SetBinding (Label.TextProperty, "SecondaryText", BindingMode.Default);

			this.GetCellImage ().GetStateImage ().SetBinding (StateImage.StandardImageSourceProperty, new Binding("ImageSource", BindingMode.TwoWay));
			this.GetCellImage ().SetBinding (BadgedStateImage.BadgeTextProperty, new Binding("BadgeText", BindingMode.TwoWay));

			// Flags All with bounds (0, 0, 1, 1) are proportional, so the background image fills
			// the whole AbsoluteLayout it sits in.
			this.BackgroundImage.SetBinding(StateImage.StandardImageSourceProperty, "BackgroundImage");
			AbsoluteLayout.SetLayoutFlags (this.BackgroundImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (this.BackgroundImage, new Rectangle (0, 0, 1, 1));

			// Order matters: SetStylesheet(null) applies the default fonts, then the stylesheet
			// setter runs while _stylesheet is still null, so FullWidthModuleStylesheet is stored
			// as is rather than merged, and later model stylesheets are merged over it.
			this.SetStylesheet (null);
			this.Stylesheet = new FullWidthModuleStylesheet ();
		}

		#endregion
		
		#region IHomeModuleStyle implementation

		/// <summary>
		/// A non-null value set while one is already held is merged over the current one with
		/// MergeStylesheets, so earlier values persist unless overridden. Setting null clears the
		/// field and leaves the applied height and colours as they were.
		/// </summary>
		public HomeCellModelStylesheet Stylesheet {
			set {
				if( this._stylesheet != null && value != null ) {
					value = HomeCellModelStylesheet.MergeStylesheets( this._stylesheet, value );
				}
			
				this._stylesheet = value;
				
				if (this._stylesheet != null) {
					this.HeightRequest = this._stylesheet.Height.Value;
					this.GetCellButton().StandardBackgroundColor = this._stylesheet.GetBackgroundColor();
					// The pressed colour is derived by darkening the background colour, and both
					// label colours are the same, so text does not change colour on press.
					this.GetCellButton().DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor( this._stylesheet.GetBackgroundColor() );
					this.GetCellLabel().StandardColor = this._stylesheet.GetTextColor();
					this.GetCellLabel().DepressedColor = this._stylesheet.GetTextColor();
					this.GetSecondaryCellLabel().StandardColor = this._stylesheet.GetTextColor();
					this.GetSecondaryCellLabel().DepressedColor = this._stylesheet.GetTextColor();
				}
			}
			get {
				return this._stylesheet;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Applies label fonts and badge styling from a TemplateModuleFullWidthStylesheet, using a
		/// new default instance when given null; it does not change the Stylesheet property or any
		/// colours.
		/// </summary>
		public void SetStylesheet(
			TemplateModuleFullWidthStylesheet stylesheet) {
			if (stylesheet == null) {
				stylesheet = new TemplateModuleFullWidthStylesheet ();
			}

			this.GetCellLabel().FontAttributes = stylesheet.CellFontAtribute;
			this.GetCellLabel().FontSize = stylesheet.CellFontSize;
			this.GetCellLabel().FontFamily = stylesheet.CellFont;

			this.GetSecondaryCellLabel().FontAttributes = stylesheet.SecondaryCellFontAttribute;
			this.GetSecondaryCellLabel().FontSize = stylesheet.SecondaryCellFontSize;
			this.GetSecondaryCellLabel().FontFamily = stylesheet.SecondaryCellFont;

			this.GetCellImage ().GetBadge ().BadgeColor = stylesheet.BadgeColor;
			this.GetCellImage ().GetBadge ().GetLabel ().FontFamily = stylesheet.BadgeFont;
			this.GetCellImage ().GetBadge ().GetLabel ().FontAttributes = stylesheet.BadgeFontAttribute;
			this.GetCellImage ().GetBadge ().GetLabel ().FontSize = stylesheet.BadgeFontSize;
		}

		#endregion

		#region Overridden Methods

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			
			// A context that is not a HomeCellModel skips styling, visibility and the background
			// image, but still goes through the subscription swap below.
			var model = this.BindingContext as HomeCellModel;
			
			if (model != null) 
			{
				// A model without a stylesheet leaves the previously merged stylesheet in place.
				if( model.Stylesheet != null ) {
					this.Stylesheet = model.Stylesheet;
				}

				this.IsVisible = model.IsVisible;
				
				// The background image is removed when a model has no image and put back when a
				// later model bound to this view has one.
				if( model.BackgroundImageSource == null )
				{
					if( this.BackgroundImage != null )
					{
						((AbsoluteLayout)this.CellButton.ContentView).Children.Remove( this.BackgroundImage );
					}
				}
				else if( this.BackgroundImage != null && !((AbsoluteLayout)this.CellButton.ContentView).Children.Contains( this.BackgroundImage ) )
				{
					((AbsoluteLayout)this.CellButton.ContentView).Children.Insert( 0, this.BackgroundImage );
				}
			}

			// This runs on every context change, including a change to null or to a non-observable
			// object.
			if( this._observedModel != null ) {
				this._observedModel.PropertyChanged -= this.ModelPropertyChanged;
			}

			INotifyPropertyChanged changed = this.BindingContext as INotifyPropertyChanged;
			this._observedModel = changed;
			if( changed != null ) {
				// The previous model's handler is removed above, so only the current model
				// drives this view.
				changed.PropertyChanged += this.ModelPropertyChanged;
			}
		}

		/// <summary>
		/// Only IsVisible is handled. To show the row, opacity is set to 0 before it becomes
		/// visible and is then faded to 1 over 250 ms. To hide it, the fade to 0 is awaited before
		/// IsVisible is cleared, so the row stays laid out while it fades. Other property names are
		/// neither handled nor logged.
		/// </summary>
		private async void ModelPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if( e.PropertyName.Equals( "IsVisible" ) ) {
				var model = sender as HomeCellModel;
				if (model != null)
				{
					if( model.IsVisible )
					{
						this.Opacity = 0.0;
						this.IsVisible = true;
						this.FadeTo( 1.0, 250 );
					}
					else 
					{
						this.Opacity = 1.0;
						await this.FadeTo( 0.0, 250 );
						this.IsVisible = false;
					}
				}
				App.LoggerService.WriteMessage ("Property Changed: "+e.PropertyName);
			}
		}

		#endregion

		#region Accessor Methods

		public ElteVan.GUI.Views.BadgedStateButton GetCellButton() {
			return this.CellButton;
		}

		public ElteVan.GUI.Views.BadgedStateImage GetCellImage() {
			return this.CellImage;
		}

		public ElteVan.GUI.Views.StateLabel GetCellLabel() {
			return this.CellLabel;
		}

		public ElteVan.GUI.Views.StateLabel GetSecondaryCellLabel() {
			return this.CellSecondLabel;
		}

		#endregion

		#region View Life Cycle

		// Mimics the layout of an AbsoluteLayout.
		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			var backgroundPadding = this.Stylesheet.GetBackgroundPadding ();

			// The button is inset by the background padding on every side; for example, width 320
			// with left and right padding of 5 gives a button 310 wide starting at x 5.
			double adjustedX = backgroundPadding.Left;
			double adjustedY = backgroundPadding.Top;
			double adjustedWidth = width - backgroundPadding.Left - backgroundPadding.Right;
			double adjustedHeight = height - backgroundPadding.Top - backgroundPadding.Bottom;

			AbsoluteLayout.SetLayoutBounds (CellButton, new Rectangle (adjustedX, adjustedY, adjustedWidth, adjustedHeight));

			var contentPadding = this.Stylesheet.GetContentPadding ();
			// Each side is content padding minus background padding, and these values are the
			// origin for the image and labels; for example, content left 12 and background left 5
			// give 7.
			Thickness newContentPadding = new Thickness (-backgroundPadding.Left + contentPadding.Left,
				-backgroundPadding.Top + contentPadding.Top,
				-backgroundPadding.Right + contentPadding.Right,
				-backgroundPadding.Bottom + contentPadding.Bottom);

			var spacing = this.Stylesheet.Spacing.Value;
			// Vertical gap between the primary and secondary label when both are shown.
			var labelSpacing = 0;

			// The image is square and as tall as the cell less the top and bottom content padding;
			// for example, height 80 with 10 and 10 gives 60 by 60.
			var imageSize = height - contentPadding.Top - contentPadding.Bottom;

			AbsoluteLayout.SetLayoutBounds (CellImage, new Rectangle (newContentPadding.Left, newContentPadding.Top, imageSize, imageSize));

			// With secondary text, the primary label truncates and both labels are centred as a
			// block beside the image. Without it, the primary label wraps and gets the image's
			// full height to itself, and the secondary label is hidden.
			if (CellSecondLabel.Text != null && CellSecondLabel.Text.Length > 0) {
				CellLabel.LineBreakMode = LineBreakMode.TailTruncation;
				// The width leaves room for the image, the side content paddings and the spacing;
				// for example, 320 - 60 - 20 - 8 = 232.
				var labelWidth = width - imageSize - contentPadding.Left - contentPadding.Right - spacing;
				var labelHeight = imageSize;
				SizeRequest request = CellLabel.Measure (labelWidth, labelHeight);
				SizeRequest secondaryRequest = CellSecondLabel.Measure (labelWidth, labelHeight);
				var labelsCompleteHeight = request.Request.Height + secondaryRequest.Request.Height + labelSpacing;

				var labelX = newContentPadding.Left + imageSize + spacing;
				// Centres the labels within the image height; for example, labels 20 and 16 high
				// in a 60-high area start 12 below the content top.
				var labelY = ((labelHeight - labelsCompleteHeight) / 2) + newContentPadding.Top;

				AbsoluteLayout.SetLayoutBounds (CellLabel, new Rectangle (labelX, labelY, labelWidth, request.Request.Height));
				labelY += CellLabel.Height + labelSpacing;
				AbsoluteLayout.SetLayoutBounds (CellSecondLabel, new Rectangle (labelX, labelY, labelWidth, secondaryRequest.Request.Height));
				CellSecondLabel.IsVisible = true;
			} else {
				CellLabel.LineBreakMode = LineBreakMode.WordWrap;
				CellSecondLabel.IsVisible = false;
				var labelX = newContentPadding.Left + imageSize + spacing;
				var labelY = newContentPadding.Top;
				var labelWidth = width - imageSize - contentPadding.Left - contentPadding.Right - spacing;
				var labelHeight = imageSize;
				AbsoluteLayout.SetLayoutBounds (CellLabel, new Rectangle (labelX, labelY, labelWidth, labelHeight));
			}
		}

		/// <summary>
		/// Returning false here and in the next method stops adding or removing a child, such as
		/// the background image, from invalidating this view's layout.
		/// </summary>
		protected override bool ShouldInvalidateOnChildAdded (View child)
		{
			return false;
		}

		protected override bool ShouldInvalidateOnChildRemoved (View child)
		{
			return false;
		}

		#endregion
	}
}
