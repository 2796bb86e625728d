/*
 * Header view for grouped lists: a background box, a title label bound to the group's Title and,
 * on iOS, a top gradient image. Its look comes from static settings shared by every header (font
 * size and family, padding and colours). Children are created in the constructor, so changed
 * settings apply only to headers built afterwards. LayoutChildren places the label and box inside
 * HeaderPadding on each layout pass.
 */
using System;

using Xamarin.Forms;


namespace ElteVan.GUI.Views
{
	public class GroupedHeaderCellView : AbsoluteLayout
	{
		public GroupedHeaderCellView() : base()
		{
			// The strip above the box, HeaderPadding.Top high, shows this colour, which is
			// transparent unless set.
			BackgroundColor = HeaderTopColor;
			Children.Add(BgBoxView, new Point());
			Children.Add(Label, new Point());
			// The single action passed here runs on iOS only.
			Device.OnPlatform(() => 
				{
					Children.Add(Gradient, new Point());
				});
		}

		public static double HeaderFontSize = 16;
		public static string HeaderFontFamily = "Bold";
		public static Thickness HeaderPadding = new Thickness(10, 20, 10, 0);

		public static Color HeaderFontColor
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable backing fields let an unset colour fall back on first read: transparent for the
		/// top, white for the background.
		/// </summary>
		static Color? _headerTopColor;
		public static Color HeaderTopColor
		{
			get
			{
				if (!_headerTopColor.HasValue)
					_headerTopColor = Color.Transparent;
				return _headerTopColor.Value;
			}
			set
			{
				_headerTopColor = value;
			}
		}

		static Color? _headerBackgroundColor;
		public static Color HeaderBackgroundColor
		{
			get
			{
				if (!_headerBackgroundColor.HasValue)
					_headerBackgroundColor = Color.White;		
				return _headerBackgroundColor.Value;
			}
			set
			{
				_headerBackgroundColor = value;
			}
		}

		Label _label;
		protected Label Label
		{
			get
			{
				if (_label == null)
				{
					_label = new Label();
					_label.FontFamily = AppStylesheet.FontFromKey(HeaderFontFamily);
					_label.FontAttributes = AppStylesheet.FontAttributeFromFontKey(HeaderFontFamily);
					_label.FontSize = HeaderFontSize;
					// A HeaderFontColor equal to a default-constructed Color counts as unset, and
					// the text colour is then chosen automatically.
					if (HeaderFontColor == new Color()) // empty?
					{
						var lightFontColor = AppStylesheet.ColorFromKey("LightFontColor");
						var darkFontColor = AppStylesheet.ColorFromKey("DarkFontColor");
						// Picks the stylesheet colour whose luminosity differs more from the
						// background, with light winning ties. With a background of 1.0, light 0.9
						// and dark 0.1, the differences are 0.1 against 0.9, so dark is chosen.
						if (Math.Abs(lightFontColor.Luminosity - HeaderBackgroundColor.Luminosity)
							>= Math.Abs(darkFontColor.Luminosity - HeaderBackgroundColor.Luminosity))
						{
							_label.TextColor = lightFontColor;
						}
						else
						{
							_label.TextColor = darkFontColor;
						}
					}
					else
					{
						_label.TextColor = HeaderFontColor;
					}
					_label.HorizontalTextAlignment = TextAlignment.Start;
					_label.VerticalTextAlignment = TextAlignment.Center;
					_label.LineBreakMode = LineBreakMode.TailTruncation;
					// Binds to Title on the BindingContext, which for a group header is the group
					// itself.
					_label.SetBinding(Label.TextProperty, new Binding("Title"));
				}
				return _label;
			}
		}

		BoxView _bgBoxView;
		protected BoxView BgBoxView
		{
			get
			{
				if (_bgBoxView == null)
				{
					_bgBoxView = new BoxView();
					_bgBoxView.BackgroundColor = HeaderBackgroundColor;
				}
				return _bgBoxView;
			}
		}

		Image _gradient;
		protected Image Gradient
		{
			get
			{
				if (_gradient == null)
				{
					_gradient = new Image(){
						Source = ImageSource.FromFile("gradientTOP.png"),
						Aspect = Aspect.Fill
					};
				}
				return _gradient;
			}
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);

			// With width 320, height 52 and padding (10,20,10,0), the label spans (10,20) at
			// 300×32 and the box spans (0,20) at 320×32.
			AbsoluteLayout.SetLayoutBounds(Label, new Rectangle(HeaderPadding.Left, HeaderPadding.Top, width - HeaderPadding.Left - HeaderPadding.Right, height - HeaderPadding.Top - HeaderPadding.Bottom));
			AbsoluteLayout.SetLayoutBounds(BgBoxView, new Rectangle(0, HeaderPadding.Top, width, height - HeaderPadding.Top - HeaderPadding.Bottom));
			Device.OnPlatform(() => 
				{
					// Places the gradient at the header's own bottom edge, full width, with
					// automatic height.
					AbsoluteLayout.SetLayoutBounds(Gradient, new Rectangle(0, this.Height, width, AutoSize));
				});
		}
	}
}
