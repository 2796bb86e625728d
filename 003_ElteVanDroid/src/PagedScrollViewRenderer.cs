using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4;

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
