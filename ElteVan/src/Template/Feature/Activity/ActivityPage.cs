/*
 * Shows the signed-in member's recent activity as a modal page with a navigation bar, titled from
 * localized resources. It asks ActivityListView to load its first page again each time it appears,
 * whether through Xamarin.Forms' OnAppearing or through PageWasShown from the navigation manager.
 * Its Container view serves as both modal and navigation content. Bar items are built on first
 * read and cached.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.Activity
{
	public partial class ActivityPage : ContentPage, INavigationPage, IPresentationStyle, IModalPage, IAuthPage, IPageAppearing
	{
		private NavigationButton _backButton;
		private Label _titleLabel;

		public ActivityPage ()
		{
			InitializeComponent ();
			Title = AppResources.RecentActivity;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			ActivityListView.LoadFirstPage ();
		}

		#region IModalPage implementation

		public PresentationStyle PreferredPresentationStyle {
			get { return PresentationStyle.Modal; }
		}

		public bool ShouldPresent (IModalPresenter presenter)
		{
			return true;
		}

		async public Task<bool> ShouldDismiss (IModalPresenter presenter)
		{
			return true;
		}

		#endregion

		#region IModalPage implementation

		public View ModalContent {
			get { return Container; }
		}

		#endregion

		#region INavigationPage implementation

		public IModalPresenter PresentingPage {
			get;
			set;
		}

		public bool ShowCloseButton {
			get { return true; }
		}

		public View NavPageContent {
			get { return Container; }
		}

		public bool ShowsNavigationBar {
			get { return true; }
		}

		public NavigationManagerPage NavigationManagerPage {
			get;
			set;
		}

		/// <summary>
		/// Only Container's top padding changes, so that content starts below the bar; left, right
		/// and bottom padding are kept. If animating and the padding already equals barHeight,
		/// nothing runs.
		/// </summary>
		public void LayoutForNavigationBar (double barHeight, bool animate, double msecs)
		{
			double currentTopPadding = Container.Padding.Top;

			if (animate) {
				if (currentTopPadding != barHeight) {
					// Time runs from 0 to 1, moving the padding linearly from its starting value
					// to barHeight; from 0 to 64 it is 32 at the midpoint, and the run lasts msecs
					// with SinInOut easing.
					Animation animation = new Animation (((time) => {
						Container.Padding = new Thickness (Container.Padding.Left, (barHeight - currentTopPadding) * time + currentTopPadding, Container.Padding.Right, Container.Padding.Bottom);
					}), 0, 1, Easing.Linear);
					animation.Commit (Container, "activity-padding", 1000, (uint)msecs, Easing.SinInOut, (d, b) => {
					});
				}
			} else {
				Container.Padding = new Thickness (Container.Padding.Left, barHeight, Container.Padding.Right, Container.Padding.Bottom);
			}
		}

		#endregion

		#region IAuthPage implementation
		public bool PageRequiresAuth {
			get { return true; }
		}
		#endregion

		#region IPageAppearing implementation

		public void PageWillBeShown ()
		{
		}

		public void PageWasShown ()
		{
			OnAppearing ();
		}

		public void PageWillBeHidden ()
		{
		}

		public void PageWasHidden ()
		{
		}
		#endregion

		#region header and footer objects

		public View LeftItem {
			get {
				// Built once from NavigationManagerPage, so that property must be set before
				// LeftItem is first read; later changes are not picked up.
				if (_backButton == null) {
					_backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage (NavigationManagerPage);
				}
				return _backButton;
			}
		}

		public View CenterItem {
			get {
				// Built from Title at first read only; changing Title afterwards does not update
				// it.
				if (_titleLabel == null) {
					_titleLabel = NavigationHelper.FormattedTitleForNavigationManagerPage (Title);
				}
				return _titleLabel;
				
			}
		}

		public View RightItem {
			get {
				return null;
			}
		}

		public Color? NavigationBarColor {
			get { return null; }
		}

		#endregion
	}
}
