/*
 * Page that shows the ways-to-earn web content, inside a navigation stack or as a modal. An
 * activity view covers the container until the web view reports `LoadFinished`. Then the spinner
 * is dismissed and the web view fades in. The URI is set on every appearance, and
 * `PageWasShown`/`PageWasHidden` forward to `OnAppearing`/`OnDisappearing`. `WaysToEarnModalPage`
 * differs only in asking for modal presentation.
 */
using System;
using Xamarin.Forms;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;
using System.Threading.Tasks;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.WaysToEarn
{
	public partial class WaysToEarnPage : ContentPage, IPresentationStyle, INavigationPage, IAuthPage, IModalPage, IPageAppearing
  {
	  public WaysToEarnPage ()
	  {
		InitializeComponent ();
		Title = AppResources.WaysToEarnPoints;
		WebView.WebViewBackingColor = AppStylesheet.ColorFromKey ( "DefaultBackgroundColor" );

		// activity view to cover the screen
		ActivityView activityView = ActivityViewHelper.FormatActivityView (new ActivityView());
		// Shown once, from the constructor; later appearances reload the URI without showing it
		// again.
		activityView.PresentActivityViewInAbsoluteLayout (Container, null);

		// The handler is marshalled to the main thread before changing the UI. The fade to opacity
		// 1 starts only after the dismissal completes.
		WebView.LoadFinished += (sender, e) => {
			// now the data is loaded!
			Device.BeginInvokeOnMainThread(() => {
				activityView.DismissActivityView (() => {
					WebView.FadeTo(1, 250, Easing.Linear);
				});
			});
		};
	  }

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Assigned on every appearance, including calls that come through `PageWasShown`.
			WebView.Uri = ApiUrls.WaysToEarn ();
		}

	#region IPresentationStyle


		public virtual PresentationStyle PreferredPresentationStyle { 
			get { 
				return PresentationStyle.Navigation; 
			} 
		}


		#endregion

		#region IModalPage

		public bool ShouldPresent (IModalPresenter presenter)
		{
			return true;
		}

		public View ModalContent {
			get {
				return Container;
			}
		}

		public IModalPresenter PresentingPage {
			get;
			set;
		}

		public bool ShowCloseButton {
			get {
				return true;
			}
		}

		public async Task<bool> ShouldDismiss (IModalPresenter presenter)
		{
			return true;
		}

		#endregion


		#region INavigationPage

		public View NavPageContent {
			get {
				return Container;
			}
		}

		public bool ShowsNavigationBar {
			get {
				return true;
			}
		}

		public NavigationManagerPage NavigationManagerPage { get; set; }

		/// <summary>
		/// Moves the container's top padding to `barHeight`, either at once or with an animation.
		/// </summary>
		public void LayoutForNavigationBar (double barHeight, bool animate, double msecs)
		{
			double currentTopPadding = Container.Padding.Top;
			if (animate) {
				if (currentTopPadding != barHeight) {
					// For example, with padding 0 and bar 64, `time` 0.5 gives 32. The lambda
					// steps linearly from the starting padding to the bar height, and the other
					// three sides keep their current values.
					Animation layoutAnimation = new Animation (
						(double time) => {
							Container.Padding = new Thickness (
								Container.Padding.Left,
								(barHeight - currentTopPadding) * time + currentTopPadding,
								Container.Padding.Right,
								Container.Padding.Bottom);
						}, 
						0, 
						1, 
						Easing.Linear);
					// Runs for `msecs` milliseconds with sine in-out easing. The
					// "locations-padding" name identifies this animation on `Container`.
					layoutAnimation.Commit (Container, "locations-padding", 1000u, (uint)msecs, Easing.SinInOut, (double value, bool finished) => {
					}, null);
				}    
			} else {
				Container.Padding = new Thickness (
					Container.Padding.Left,
					barHeight,
					Container.Padding.Right,
					Container.Padding.Bottom);
			}
		}


		#endregion

		#region IPageAppearing

		public void PageWillBeShown ()
		{
		}

		/// <summary>
		/// Page appearance is driven by the navigation manager through these calls, so
		/// `OnAppearing` can run from here as well as from Forms.
		/// </summary>
		public void PageWasShown ()
		{
			this.OnAppearing ();
		}

		public void PageWillBeHidden ()
		{
		}

		public void PageWasHidden ()
		{
			this.OnDisappearing ();
		}

		#endregion




	#region IRightNavigationItem implementation

	NavigationButton _backButton;
	/// <summary>
	/// The back button and title label are built on first read and reused. Both use
	/// `NavigationManagerPage`/`Title` as they are at that moment.
	/// </summary>
	public View LeftItem {
		get {
			if (_backButton == null)
			{
				//setup back button
				_backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage(NavigationManagerPage);
			}
			return _backButton;
		}
	}

	Label _titleLabel;
	public View CenterItem {
		get {
			if (_titleLabel == null) {
				_titleLabel = NavigationHelper.FormattedTitleForNavigationManagerPage (
					base.Title);
			}
			return _titleLabel;
		}
	}

	public virtual View RightItem {
		get {
			return null;
		}
	}

	public Color? NavigationBarColor {
		get {
			return null;
		}
	}

	#endregion

	#region IAuthPage implementation

	public bool PageRequiresAuth {
		get {
			return false;
		}
	}
		
	#endregion
  }

  /// <summary>
  /// Inherits everything from `WaysToEarnPage` and overrides only the presentation style, returning
  /// `Modal`.
  /// </summary>
  public class WaysToEarnModalPage : WaysToEarnPage
  {
	  public WaysToEarnModalPage() : base(){}

	  public override PresentationStyle PreferredPresentationStyle { 
		  get { 
			  return PresentationStyle.Modal; 
		  } 
	  }
  }

}
