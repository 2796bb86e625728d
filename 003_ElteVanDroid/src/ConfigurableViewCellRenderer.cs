using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Profile.ViewCells;

namespace ElteVan.Droid
{
	/// <summary>
	/// Plain view cell renderer with no behaviour beyond the base.
	/// </summary>
	public class ConfigurableViewCellRenderer : Xamarin.Forms.Platform.Android.ViewCellRenderer
	{
		public ConfigurableViewCellRenderer() : base() {
		}
	}
}
