/*
 * Base content page that gives default answers to the app's presentation contracts. It presents as
 * a navigation page with a bar and close button, serves its own Content as both modal and
 * navigation content, and accepts every present and dismiss request. The bar's left and centre
 * views are built from NavigationManagerPage and Title on first read and then cached.
 * LayoutForNavigationBar moves the content's top padding to the bar height, either animated or at
 * once. Subclasses override the virtual members to change any of these defaults.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using ElteVan.GUI.Helpers;

using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Views
{
	/// <summary>
	/// A subclass of ContentPage that implements the most common contracts the app uses (such as presentation style).
	/// </summary>
	public abstract class GeneralNavigationPage : ContentPage, IPresentationStyle, IModalPage, INavigationPage, IPageAppearing
	{
		NavigationButton _backButton;
		Label _titleLabel;

		public GeneralNavigationPage() : base()
		{

		}

		#region IPageAppearing implementation
		public virtual void PageWasHidden()
		{

		}
			
		public virtual void PageWasShown()
		{
			// Routes the contract's "shown" notification into OnAppearing, so pages shown by the
			// navigation manager get the usual appearance hook.
			this.OnAppearing();
		}
			
		public virtual void PageWillBeHidden()
		{

		}
			
		public virtual void PageWillBeShown()
		{

		}
		#endregion

		#region IHasNavigation

		public virtual View LeftItem
		{
			get
			{
				// Built from NavigationManagerPage as it is at first read. Setting
				// NavigationManagerPage later does not rebuild this button.
				if (_backButton == null)
					_backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage(NavigationManagerPage);

				return _backButton;
			}
		}

		public virtual View CenterItem
		{
			get
			{
				// Uses the Title at first read. A later Title change is not reflected in the
				// cached label.
				if (_titleLabel == null)
					_titleLabel = NavigationHelper.FormattedTitleForNavigationManagerPage(this.Title);

				return _titleLabel;
			}
		}

		public virtual View RightItem
		{
			get
			{
				return null;
			}
		}

		#endregion
		#region IModalPage implementation

		public virtual View ModalContent
		{
			get
			{
				return this.Content;
			}
		}

		#endregion
		#region IPresentable implementation

		public virtual Color? NavigationBarColor
		{
			get
			{
				return null;
			}
		}

		public virtual NavigationManagerPage NavigationManagerPage
		{
			get;
			set;
		}

		public virtual View NavPageContent
		{
			get
			{
				return this.Content;
			}
		}

		public virtual PresentationStyle PreferredPresentationStyle
		{
			get
			{
				return PresentationStyle.Navigation;
			}
		}

		public virtual IModalPresenter PresentingPage
		{
			get;
			set;
		}

		public virtual bool ShowCloseButton
		{
			get
			{
				return true;
			}
		}

		public virtual bool ShowsNavigationBar
		{
			get
			{
				return true;
			}
		}

		#endregion
		public virtual void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
		{
			// Only Layout content has Padding, so pages with any other kind of content are left
			// untouched.
			var container = Content as Layout;

			if (container == null)
				return;

			double currentTopPadding = container.Padding.Top;

			if (animate)
			{
				// Nothing is animated when the padding already equals the bar height.
				if (currentTopPadding != barHeight)
				{
					Animation animation = new Animation(
						t => {
							// Interpolates from the starting padding to barHeight. For example,
							// going from 0 to 64, t = 0.5 gives a top padding of 32. Left, right
							// and bottom are read live on each frame.
							container.Padding = new Thickness(
								container.Padding.Left,
								(barHeight - currentTopPadding) * t + currentTopPadding,
								container.Padding.Right,
								container.Padding.Bottom
							);
						},
						0,
						1,
						Easing.Linear
						);

					// Runs for msecs, cast to uint, with SinInOut easing on top of the linear
					// step, and the finish callback does nothing.
					animation.Commit(
						container,
						"location-detail-padding",
						1000,
						(uint)msecs,
						Easing.SinInOut,
						(d, b) => {

						});
				}
			}
			else
			{
				container.Padding = new Thickness(container.Padding.Left, barHeight, container.Padding.Right, container.Padding.Bottom);
			}
		}

		/// <summary>
		/// Completes synchronously with true, because there is nothing to await.
		/// </summary>
		public virtual async Task<bool> ShouldDismiss(IModalPresenter presenter)
		{
			return true;
		}

		public virtual bool ShouldPresent(IModalPresenter presenter)
		{
			return true;
		}
	}
}
