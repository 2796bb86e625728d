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

		public int CurrentPage { get; private set; }

		bool _dragging;

		public void DragStarted ()
		{
			_dragging = true;
		}

		public void DragEnded ()
		{
			_dragging = false;
			if (PagedScrollRenderer != null && Width > 0)
				PagedScrollRenderer.ScrollTo (Math.Round (PagedScrollRenderer.ScrollX / Width) * Width, PagedScrollRenderer.ScrollY, true);
		}

		/// <summary>
		/// Called after each scroll step; once the view is at rest the page it shows becomes the current one.
		/// </summary>
		public void ProcessScroll ()
		{
			if (!_dragging && PagedScrollRenderer != null && Width > 0)
				CurrentPage = (int)Math.Round (PagedScrollRenderer.ScrollX / Width);
		}
	}
}
