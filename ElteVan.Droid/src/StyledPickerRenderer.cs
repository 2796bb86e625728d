/*
 * Styles the native picker for a StyledPicker when it first attaches: transparent background, gray
 * hint, text color, font family, style and size. Its text alignment follows the element's
 * alignment.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Profile.FormViews;

[assembly: ExportRenderer(typeof(StyledPicker), typeof(ElteVan.Droid.StyledPickerRenderer))]
namespace ElteVan.Droid
{
	public class StyledPickerRenderer : PickerRenderer
	{
		public StyledPickerRenderer() : base ()
		{}

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement == null)
			{
				Control.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());
				Control.SetHintTextColor(Xamarin.Forms.Color.Gray.ToAndroid());
				// The hint shows the picker Title while the field is empty, and it is set for any
				// Picker, before the StyledPicker check.
				Control.Hint = Element.Title;

				StyledPicker styledPicker = Element as StyledPicker;

				if (styledPicker != null) {
					Control.SetTextColor(styledPicker.TextColor.ToAndroid());
					Typeface typeface = null;

					// "Bold" or "Italic" as text selects that style, and any other string gives
					// Normal.
					if (styledPicker.FontAttributes == FontAttributes.Bold.ToString()) {
						typeface = Typeface.Create(styledPicker.FontFamily, TypefaceStyle.Bold);
					} else if (styledPicker.FontAttributes == FontAttributes.Italic.ToString()) {
						typeface = Typeface.Create(styledPicker.FontFamily, TypefaceStyle.Italic);
					} else {
						typeface = Typeface.Create(styledPicker.FontFamily, TypefaceStyle.Normal);
					}

					try {
						if (styledPicker.TextAlignment == Xamarin.Forms.TextAlignment.Start) {
							// This sets the view's TextAlignment rather than its gravity, and
							// ViewStart and ViewEnd follow the layout direction.
							Control.TextAlignment = Android.Views.TextAlignment.ViewStart;
						} else if (styledPicker.TextAlignment == Xamarin.Forms.TextAlignment.Center) {
							Control.TextAlignment = Android.Views.TextAlignment.Center;
						} else if (styledPicker.TextAlignment == Xamarin.Forms.TextAlignment.End) {
							Control.TextAlignment = Android.Views.TextAlignment.ViewEnd;
						}
					} catch (System.Exception) {
						App.LoggerService.WriteMessage("Caught exception trying to set text alignment");
					}

					Control.Typeface = typeface;
					Control.TextSize = (float)styledPicker.FontSize;
				}
			}
		}
	}
}
