/*
 * A hybrid web view that adds a backing color and a scrolling flag, enabled by default.
 */
using Xamarin.Forms;

using XLabs.Forms.Controls;

namespace ElteVan.GUI.Views
{
	public class HybridWebViewCustom : HybridWebView
	{
		public HybridWebViewCustom () : base()
		{
			ScrollingEnabled = true;
		}

		public Color WebViewBackingColor {get; set;}
		public bool ScrollingEnabled {get; set;}
	}
}
