/*
 * Styles the native text field for a StyledEntry when it first attaches: transparent background,
 * gray hint, font family, style and size. The field's gravity follows the element's text
 * alignment.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Profile.FormViews;

[assembly: ExportRenderer(typeof(StyledEntry), typeof(ElteVan.Droid.StyledEntryRenderer))]
namespace ElteVan.Droid
{
	public class StyledEntryRenderer : EntryRenderer
	{
		public StyledEntryRenderer() : base ()
		{}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement == null)
			{
				Control.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());
				Control.SetHintTextColor(Xamarin.Forms.Color.Gray.ToAndroid());

				StyledEntry styledEntry = Element as StyledEntry;

				if (styledEntry != null) {
					Typeface typeface = null;

					// "Bold" or "Italic" as text selects that style, and any other string gives
					// Normal.
					if (styledEntry.FontAttributes == FontAttributes.Bold.ToString()) {
						typeface = Typeface.Create(styledEntry.FontFamily, TypefaceStyle.Bold);
					} else if (styledEntry.FontAttributes == FontAttributes.Italic.ToString()) {
						typeface = Typeface.Create(styledEntry.FontFamily, TypefaceStyle.Italic);
					} else {
						typeface = Typeface.Create(styledEntry.FontFamily, TypefaceStyle.Normal);
					}

					try {
						if (styledEntry.TextAlignment == Xamarin.Forms.TextAlignment.Start) {
							// Start and End stay vertically centered, while Center centers on both
							// axes.
							Control.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Start;
						} else if (styledEntry.TextAlignment == Xamarin.Forms.TextAlignment.Center) {
							Control.Gravity = Android.Views.GravityFlags.Center;
						} else if (styledEntry.TextAlignment == Xamarin.Forms.TextAlignment.End) {
							Control.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.End;
						}
					} catch (System.Exception) {
						App.LoggerService.WriteMessage("Caught exception trying to set text alignment");
					}

					Control.Typeface = typeface;
					Control.TextSize = (float)styledEntry.FontSize;
				}
			}
		}
	}
}
