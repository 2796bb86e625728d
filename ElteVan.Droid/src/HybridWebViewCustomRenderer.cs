/*
 * Registers a renderer for the XLabs HybridWebView on Android that keeps the base rendering and
 * then sets the native WebView to the compatibility mixed-content mode, so the page may load some
 * insecure content alongside secure content.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(XLabs.Forms.Controls.HybridWebView), typeof(ElteVan.Droid.HybridWebViewCustomRenderer))]
namespace ElteVan.Droid
{
	using System;

	using Android.Util;
	using Android.Webkit;

	using Newtonsoft.Json;

	using Xamarin.Forms;
	using Xamarin.Forms.Platform.Android;
	using XLabs;
    using XLabs.Forms.Controls;

    using Uri = Android.Net.Uri;
    using WebView = Android.Webkit.WebView;

    public class HybridWebViewCustomRenderer : HybridWebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<XLabs.Forms.Controls.HybridWebView> e)
        {
            base.OnElementChanged(e);

            // Runs only on first attachment, when there is no old element; any failure setting the
            // mode is logged and the renderer carries on.
            if (e.OldElement == null)
            {
                try
                {
                    this.Control.Settings.MixedContentMode = MixedContentHandling.CompatibilityMode;
                }
                catch (Exception ex)
                {
                    App.LoggerService.WriteMessage("WebView Error: " + ex.Message);
                }
            }
        }
    }
}
