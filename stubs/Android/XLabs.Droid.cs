// Stand-in for XLabs.Forms (droid): the application activity base and the HybridWebView renderer.
using Android.Webkit;
using Xamarin.Forms.Platform.Android;

namespace XLabs.Forms
{
	public class XFormsApplicationDroid : FormsApplicationActivity
	{
	}
}

namespace XLabs.Forms.Controls
{
	public class HybridWebViewRenderer : ViewRenderer<HybridWebView, WebView>
	{
		public HybridWebViewRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
		{
			if (Control == null && e.NewElement != null)
				SetNativeControl(new WebView(Context));
		}
	}
}
