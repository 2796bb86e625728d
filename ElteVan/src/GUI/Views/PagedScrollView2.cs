using System;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	/// <summary>
	/// A horizontally paged view whose renderer moves the content by hand; when a drag ends it settles,
	/// animated, on the page nearest to where it was let go.
	/// </summary>
	public class PagedScrollView2 : View
	{
		public IPagedScrollRenderer PagedScrollRenderer { get; set; }

		public void DragStarted ()
		{
		}

		public void DragEnded ()
		{
			if (PagedScrollRenderer != null && Width > 0)
				PagedScrollRenderer.ScrollTo (Math.Round (PagedScrollRenderer.ScrollX / Width) * Width, PagedScrollRenderer.ScrollY, true);
		}

		/// <summary>
		/// Called after each scroll step.
		/// </summary>
		public void ProcessScroll ()
		{
		}
	}
}
