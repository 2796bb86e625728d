/*
 * Registers the stock Android view cell renderer for ConfigurableViewCell, which adds no behavior
 * beyond its base class.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Views;

[assembly: ExportRenderer(typeof(ConfigurableViewCell), typeof(ElteVan.Droid.ConfigurableViewCellRenderer))]
namespace ElteVan.Droid
{
	public class ConfigurableViewCellRenderer : Xamarin.Forms.Platform.Android.ViewCellRenderer
	{
		public ConfigurableViewCellRenderer() : base() {
		}
	}
}
