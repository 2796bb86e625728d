/*
 * Extends BoxView with three bindable properties for corner radius, stroke width and stroke color,
 * each a CLR property wrapping GetValue and SetValue on its static BindableProperty. The class
 * only stores these values and draws nothing itself, so whatever renders the box must read them.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class RoundedBoxView : BoxView
	{
		public RoundedBoxView()
		{
		}

		/// <summary>
		/// Together these defaults give square corners and no visible outline: zero radius, zero
		/// width and a transparent stroke.
		/// </summary>
		public static readonly double DefaultCornerRadius = 0;
		public static readonly double DefaultStrokeWidth = 0;
		public static readonly Color DefaultStrokeColor = Color.Transparent;

		/// <summary>
		/// Registered with RoundedBoxView as declaring type, so it is a separate property from the
		/// same-named one on RoundedStateImage.
		/// </summary>
		public static readonly BindableProperty CornerRadiusProperty =
			BindableProperty.Create(
				propertyName: "CornerRadius",
				returnType: typeof(double),
				declaringType: typeof(RoundedBoxView),
				defaultValue: DefaultCornerRadius);

		public double CornerRadius
		{
			set { SetValue(CornerRadiusProperty, value); }
			get { return (double)GetValue(CornerRadiusProperty); }
		}

		public static readonly BindableProperty StrokeWidthProperty =
			BindableProperty.Create(
				propertyName: "StrokeWidth",
				returnType: typeof(double),
				declaringType: typeof(RoundedBoxView),
				defaultValue: DefaultStrokeWidth);

		public double StrokeWidth
		{
			set { SetValue(StrokeWidthProperty, value); }
			get { return (double)GetValue(StrokeWidthProperty); }
		}

		public static readonly BindableProperty StrokeColorProperty =
			BindableProperty.Create(
				propertyName: "StrokeColor",
				returnType: typeof(Color),
				declaringType: typeof(RoundedBoxView),
				defaultValue: DefaultStrokeColor);

		public Color StrokeColor
		{
			set { SetValue(StrokeColorProperty, value); }
			get { return (Color)GetValue(StrokeColorProperty); }
		}

	}
}
