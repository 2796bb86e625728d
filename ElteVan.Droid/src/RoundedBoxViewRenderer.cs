/*
 * Draws a RoundedBoxView as a filled rounded rectangle and then a stroke along the same rounded
 * rectangle. The corner radius is capped at half the element's smaller side and scaled by screen
 * density. Changes to background color, stroke width or stroke color trigger a redraw.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Views;

[assembly: ExportRenderer(typeof(RoundedBoxView), typeof(ElteVan.Droid.RoundedBoxViewRenderer))]
namespace ElteVan.Droid
{
	using Rect = Android.Graphics.Rect;

	public class RoundedBoxViewRenderer : BoxRenderer
	{
		public RoundedBoxViewRenderer() {
			// Lets Android call Draw for this view.
			SetWillNotDraw(false);
		}

		public override void Draw(Canvas canvas) {
			RoundedBoxView roundedBoxView = (RoundedBoxView)Element;
			var rect = new Rect();

			GetDrawingRect(rect);
			// rectInset refers to the same Rect object, so the inset below also changes rect.
			Rect rectInset = rect;
			rectInset.Inset((int)roundedBoxView.StrokeWidth, (int)roundedBoxView.StrokeWidth);

			var paint = new Paint
			{
				Color = roundedBoxView.BackgroundColor.ToAndroid(),
				AntiAlias = true
			};

			float density = Context.Resources.DisplayMetrics.Density;
			// For example, CornerRadius 30 on a 40 by 100 element is capped to 20 and then
			// multiplied by density to get pixels.
			double roundingRadius = roundedBoxView.CornerRadius < MaxCornerRadius() ? roundedBoxView.CornerRadius : MaxCornerRadius();
			canvas.DrawRoundRect(new RectF(rectInset), (float) roundingRadius * density, (float) roundingRadius * density, paint);

			paint.Color = roundedBoxView.StrokeColor.ToAndroid();
			// The stroke width is used as raw pixels, without density scaling.
			paint.StrokeWidth = (float) roundedBoxView.StrokeWidth;
			paint.SetStyle(Paint.Style.Stroke);
			canvas.DrawRoundRect(new RectF(rect), (float) roundingRadius * density, (float) roundingRadius * density, paint);
		}

		private double MaxCornerRadius() {
			double smallestDimension = Element.Width > Element.Height ? Element.Height : Element.Width;
			return smallestDimension / 2;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == RoundedBoxView.BackgroundColorProperty.PropertyName) {
				Invalidate();
			}
			if (e.PropertyName == RoundedBoxView.StrokeWidthProperty.PropertyName) {
				Invalidate();
			}
			if (e.PropertyName == RoundedBoxView.StrokeColorProperty.PropertyName) {
				Invalidate();
			}
		}
	}
}
