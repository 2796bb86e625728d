/*
 * A scroll view paged by its own width that reports page moves through PageChanged with the old
 * and new page numbers.
 */
using Xamarin.Forms;
using System;
using ElteVan.Domain;

namespace ElteVan.GUI.Views
{
	public class PagedScrollEvent : EventArgs
	{
		public PagedScrollEvent()
		{
		}

		public int OldPage { get; set; }

		public int NewPage { get; set; }
	}

	public class PagedScrollView : ScrollView
	{
		private int _currentPage;

		public PagedScrollView()
		{
		}

		public delegate void ChangedCurrentPageHandler(PagedScrollView sender, PagedScrollEvent evntData);

		public event ChangedCurrentPageHandler PageChanged;

		/// <summary>
		/// Setting this animates a scroll to the page number times the width and raises PageChanged
		/// even when the page is unchanged.
		/// </summary>
		public int CurrentPage
		{
			get
			{
				return _currentPage;
			}
			set
			{
				var oldPage = _currentPage;
				_currentPage = value;
				ScrollToPage(_currentPage);
				if (PageChanged != null)
				{
					var evnt = new PagedScrollEvent() { OldPage = oldPage, NewPage = _currentPage };
					PageChanged(this, evnt);
				}
			}
		}

		protected void ScrollToPage(int pageNum)
		{
			this.ScrollToAsync(Width * _currentPage, 0, true);
		}

		/// <summary>
		/// Must be called from outside when scrolling stops; it rounds ScrollX over Width, so 700
		/// over 320 gives page 2.
		/// </summary>
		public void ScrollingFinished()
		{
			var oldPage = _currentPage;
			_currentPage = (int) Math.Round(this.ScrollX / this.Width);
			if (PageChanged != null)
			{
				var evnt = new PagedScrollEvent() { OldPage = oldPage, NewPage = _currentPage };
				PageChanged(this, evnt);
			}
		}

	}
}
