using System;

using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public partial class RoundedLabelBadge : ContentView
	{
		public RoundedLabelBadge()
		{
			InitializeComponent();

			Background.StrokeColor = Color.Transparent;
			Background.StrokeWidth = 0;

		}

		public static readonly Color DefaultTextColor = AppStylesheet.ColorFromKey("LightFontColor");
		public static readonly Color DefaultBadgeColor = AppStylesheet.ColorFromKey("AlertColor");

		public static readonly BindableProperty CornerRadiusProperty =
			BindableProperty.Create(
				propertyName: "CornerRadius",
				returnType: typeof(double),
				declaringType: typeof(RoundedLabelBadge),
				defaultValue: Double.PositiveInfinity);

		public double CornerRadius
		{
			// Only this setter copies the radius to Background; a value set through SetValue or a
			// binding is stored without reaching it. LayoutChildren overwrites the radius on every
			// pass anyway.
			set { 
				SetValue(CornerRadiusProperty, value); 
				Background.CornerRadius = value;
			}
			get { return (double)GetValue(CornerRadiusProperty); }
		}

		public static readonly BindableProperty BadgeColorProperty =
			BindableProperty.Create(
				propertyName: "BadgeColor",
				returnType: typeof(Color),
				declaringType: typeof(RoundedLabelBadge),
				defaultValue: DefaultBadgeColor
			);

		public Color BadgeColor
		{
			set { 
				SetValue(BadgeColorProperty, value);
				Background.BackgroundColor = value;
			}
			get { return (Color)GetValue(BadgeColorProperty); }
		}

		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create(
				propertyName: "TextColor",
				returnType: typeof(Color),
				declaringType: typeof(RoundedLabelBadge),
				defaultValue: DefaultTextColor
			);

		public Color TextColor
		{
			set { 
				SetValue(TextColorProperty, value);
				Label.TextColor = value;
			}
			get { return (Color)GetValue(TextColorProperty); }
		}

		public static readonly BindableProperty TextProperty =
			BindableProperty.Create(
				propertyName: "Text",
				returnType: typeof(string),
				declaringType: typeof(RoundedLabelBadge),
				defaultValue: "0"
			);

		public string Text
		{
			set { 
				// Null or empty text becomes a space so the label still has a character to
				// measure.
				if (value == null || value.Length == 0) {
					value = " ";
				}

				SetValue(TextProperty, value);
				Label.Text = value;
			}
			get { return (string)GetValue(TextProperty); }
		}

		/// <summary>
		/// Text colour set directly on this label is replaced by TextColor on the next layout.
		/// </summary>
		public Label GetLabel()
		{
			return Label;
		}
			
		protected override void OnChildMeasureInvalidated ()
		{
			base.OnChildMeasureInvalidated ();

			Background.BackgroundColor = BadgeColor;
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			// Always call the base implementation.
			base.LayoutChildren(x, y, width, height);

			//Since we rely on the size to update our shapes, let's not give the label an opportunity to get bigger until it has to
			SizeRequest preMeasuredLabel = Label.Measure(double.PositiveInfinity, double.NegativeInfinity);

			//Since we're using a circular corner radius, we need to ensure that our view is always square, otherwise we might get ovals
			double labelWidth = preMeasuredLabel.Request.Width;
			double labelHeight = preMeasuredLabel.Request.Height;
			// Width is the larger of label width and height plus half the height, so the box is
			// never narrower than tall. A 10×20 label gives 30×30, a circle once the radius
			// becomes 15; a 40×20 label gives 50×30, a pill.
			Background.WidthRequest = ((labelWidth < labelHeight) ? labelHeight : labelWidth) + labelHeight/2.0;
			Background.HeightRequest = labelHeight + labelHeight/2.0;

			Background.BackgroundColor = BadgeColor;
			Label.TextColor = TextColor;

			//Since we need the CornerRediaus to always be 1/2 the width of the body, we must calculate our own cornerRadius in relation to our current size
			CornerRadius = Background.HeightRequest/2;
		}
	}
}
