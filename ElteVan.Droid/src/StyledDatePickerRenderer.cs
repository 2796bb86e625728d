/*
 * Styles the native date picker for a StyledDatePicker with a transparent background, the
 * element's text color, font family, style and size. The styling is applied only when the renderer
 * first gets an element. The renderer also registers itself as the element's Helper. Shared code
 * can then call HideText to paint the text transparent and ShowText to restore the element's
 * color. Focused and Unfocused do nothing here.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Contracts;

[assembly: ExportRenderer(typeof(StyledDatePicker), typeof(ElteVan.Droid.StyledDatePickerRenderer))]
namespace ElteVan.Droid
{
	public class StyledDatePickerRenderer : DatePickerRenderer, IDateEntryViewHelper, IStyledEntryHelper
	{
		public StyledDatePickerRenderer() : base ()
		{}

		protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
		{
			base.OnElementChanged(e);

			// Styling runs only on attach with no previous element.
			if (e.OldElement == null)
			{
				Control.SetBackgroundColor(Xamarin.Forms.Color.Transparent.ToAndroid());

				StyledDatePicker styledDatePicker = Element as StyledDatePicker;

				if (styledDatePicker != null) {
					Control.SetTextColor(styledDatePicker.TextColor.ToAndroid());
					styledDatePicker.Helper = this;
					Typeface typeface = null;

					// FontAttributes is compared as a string with the enum names, so "Bold" or
					// "Italic" picks that style and any other string gives Normal.
					if (styledDatePicker.FontAttributes == FontAttributes.Bold.ToString()) {
						typeface = Typeface.Create(styledDatePicker.FontFamily, TypefaceStyle.Bold);
					} else if (styledDatePicker.FontAttributes == FontAttributes.Italic.ToString()) {
						typeface = Typeface.Create(styledDatePicker.FontFamily, TypefaceStyle.Italic);
					} else {
						typeface = Typeface.Create(styledDatePicker.FontFamily, TypefaceStyle.Normal);
					}

					Control.Typeface = typeface;
					Control.TextSize = (float)styledDatePicker.FontSize;

					// The element flag sets the initial visibility, and later changes go through
					// Helper.
					if (styledDatePicker.TextShouldBeInitiallyHidden) {
						HideText();
					} else {
						ShowText ();
					}
				}
			}
		}

		public void HideText()
		{
			StyledDatePicker styledPicker = Element as StyledDatePicker;

			if (styledPicker != null) {
				Control.SetTextColor(Xamarin.Forms.Color.Transparent.ToAndroid());
			}
		}

		public void ShowText()
		{
			StyledDatePicker styledPicker = Element as StyledDatePicker;

			if (styledPicker != null) {
				Control.SetTextColor(styledPicker.TextColor.ToAndroid());
			}
		}

		public void Unfocused() {
		}

		public void Focused() {
		}
	}
}
