namespace ElteVan.GUI.Views
{
	/// <summary>
	/// The platform side of a PagedScrollView2: its scroll offset, in Forms units, and scrolling to one.
	/// </summary>
	public interface IPagedScrollRenderer
	{
		double ScrollX { get; }

		double ScrollY { get; }

		void ScrollTo (double x, double y, bool animate);
	}
}
