/*
 * Builds the side drawer: a user bar across the top and, beneath it, the feature menu view that
 * ViewFactory creates for the "MorePage" type. Drawer lifecycle calls are passed straight to that
 * menu. The page presenter given to this view is passed on to both the user bar and the menu.
 */
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;

namespace ElteVan.Template.SideMenu
{
	public partial class SideFeatureMenuView : AbsoluteLayout, IDrawerPage, IPagePresenterConsumer, IPageAppearing
	{
		private IDrawerPage _featureMenu;
		private IPagePresenter _pagePresenter;

		public SideFeatureMenuView ()
		{
			InitializeComponent ();

			// Reading FeatureMenu here creates the menu during construction, before any presenter
			// is set. The menu first receives null and gets the real presenter later from the
			// PagePresenter setter.
			FeatureMenuContainer.Children.Add (FeatureMenu.Content);

			UserBar.Stylesheet = new TemplateSideMenuStylesheet ();
		}

		public TopUserBarView GetTopUserBar ()
		{
			return UserBar;
		}

		public IDrawerPage FeatureMenu {
			get {
				if (_featureMenu == null) {
					_featureMenu = ViewFactory.GetViewWithType ("MorePage") as IDrawerPage; 
					_featureMenu.PagePresenter = PagePresenter;
				}
				return _featureMenu;
			}
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			AbsoluteLayout.SetLayoutBounds (UserBar, new Rectangle (0, 0, width, UserBar.HeightRequest));

			// The container takes the rest of the height. With height 600 and a bar HeightRequest
			// of 64, it starts at y 64 and is 536 tall.
			AbsoluteLayout.SetLayoutBounds (FeatureMenuContainer, new Rectangle (0, UserBar.HeightRequest, width, height - UserBar.HeightRequest));

			if (_featureMenu != null) {
				// What these bounds mean depends on the AbsoluteLayout flags of the menu content.
				AbsoluteLayout.SetLayoutBounds (FeatureMenu.Content, new Rectangle (0, 0, 1, 1));
			}



		}

		#region IDrawerPage implementation
		public View Content {
			get {
				return this;
			}
		}

		public void PageWillBeShown ()
		{
			FeatureMenu.PageWillBeShown ();
		}

		public void PageWasShown ()
		{
			FeatureMenu.PageWasShown ();
		}

		public void PageWillBeHidden ()
		{
			FeatureMenu.PageWillBeHidden ();
		}

		public void PageWasHidden ()
		{
			FeatureMenu.PageWasHidden ();
		}
		#endregion



		#region IPagePresenterConsumer implementation

		public IPagePresenter PagePresenter {
			get {
				return _pagePresenter;
			}
			set {
				_pagePresenter = value;
				UserBar.PagePresenter = _pagePresenter;
				if (_featureMenu != null) {
					_featureMenu.PagePresenter = value;
				}
			}
		}
		#endregion




	}

}
