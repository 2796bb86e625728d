/*
 * Android renderer for CustomFontStateLabel. After the base label renderer handles a property
 * change, it swaps the native TextView's typeface for a font file from the app's Fonts assets
 * whenever the label is not using the default font.
 */
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using ElteVan.GUI.Views;

[assembly: ExportRenderer(typeof(CustomFontStateLabel), typeof(ElteVan.Droid.CustomFontStateLabelRenderer))]
namespace ElteVan.Droid
{
	public class CustomFontStateLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
	{
		public CustomFontStateLabelRenderer ()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged (e);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged (sender, e);

			// The exact type is compared, so subclasses are skipped. Control is checked because
			// the native view may not exist yet.
			if (sender.GetType () == typeof(CustomFontStateLabel) &&
			   Control != null) {
				global::Android.Widget.TextView textView = Control;
				CustomFontStateLabel label = sender as CustomFontStateLabel;
			
				if (!label.isUsingDefaultFont ()) {
					// The path is Fonts/<FontFamily>.ttf, e.g. FontFamily "Title" loads
					// Fonts/Title.ttf, reloaded on every property change.
					Typeface typeface = Typeface.CreateFromAsset (global::Xamarin.Forms.Forms.Context.Assets, "Fonts/" + label.FontFamily + ".ttf");
					textView.Typeface = typeface;
				}
			}
		}
	}
}
