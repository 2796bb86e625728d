/*
 * Android renderer for PagedScrollView that intercepts every touch event, so child views never
 * receive touches and the scroll view handles all gestures.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4;

[assembly: ExportRenderer(typeof(ElteVan.GUI.Views.PagedScrollView), typeof(ElteVan.Droid.PagedScrollViewRenderer))]
namespace ElteVan.Droid
{
	public class PagedScrollViewRenderer : ScrollViewRenderer
	{
		public PagedScrollViewRenderer()
		{

		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			return true;
		}
	}
}
