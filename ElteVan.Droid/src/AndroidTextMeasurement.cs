using System;

using Android.App;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Runtime;

using Xamarin.Forms;

using ElteVan.GUI.Services.Contracts;

[assembly: Dependency(typeof(ElteVan.Droid.AndroidTextMeasurement))]
namespace ElteVan.Droid
{
	using Geometry = Xamarin.Forms.Size;
	using Application = Android.App.Application;
	using View = Android.Views.View;

	public class AndroidTextMeasurement : ITextMeasurement
	{
		public AndroidTextMeasurement()
		{
		}

		public Geometry MeasureTextSize(string text, double width, double fontSize, string fontName = null)
		{
			if (text == null)
				text = string.Empty;

			// A throwaway TextView is measured instead of drawing anything, so the result follows
			// the same layout rules as a real label.
			var t = new TextView(Application.Context);

			Typeface typeface = null;
			try {
				typeface = GetTypeface(fontName);
			} catch (Exception exc) {
				// typeface is probably not found. Log this issue and get the default typeface instead
				App.LoggerService.WriteMessage ("AndroidTextMeasurement: Unable to retrieve [" + fontName + "], will use default instead... Error: \n" + exc.Message);
				typeface = GetTypeface (null);
			}
			t.Typeface = typeface;
			t.SetText(text, TextView.BufferType.Normal);
			// Size is given in pixels, so callers must pass a pixel font size, not sp or dp.
			t.SetTextSize(Android.Util.ComplexUnitType.Px, (float)fontSize);

			// Android has a hard coded limit on views. If you try to give it a size above this then it returns a negative size
			if (width > int.MaxValue)
				width = int.MaxValue;

			// AtMost lets the text wrap at the given width while still reporting a narrower width
			// for short text; height is unbounded so all wrapped lines count.
			int widthMeasureSpec = View.MeasureSpec.MakeMeasureSpec((int)width, MeasureSpecMode.AtMost);
			int heightMeasureSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

			t.Measure(widthMeasureSpec, heightMeasureSpec);

			return new Geometry(t.MeasuredWidth, t.MeasuredHeight);
		}

		static Typeface GetTypeface(string fontName) {

			// A null name means the platform default typeface, which is also the fallback after a
			// failed load.
			if (fontName == null)
				return Typeface.Default;
			
			string typefacePath = "Fonts/" + fontName + ".ttf";
			return Typeface.CreateFromAsset (Xamarin.Forms.Forms.Context.Assets, typefacePath);
		}
	}
}
