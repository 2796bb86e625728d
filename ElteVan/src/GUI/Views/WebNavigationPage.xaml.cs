/*
 * Hosts a hybrid web view inside the app's navigation manager. The web view stays invisible behind
 * an activity indicator until LoadFinished, then fades in over 250 ms. Errors reported by the page
 * through the "Error" callback arrive as WebError JSON and are mapped on the main thread.
 * Depending on the code, they become APIError messages, popping the page or an alert. The page
 * also supplies lazily built navigation-bar items and moves its content below the bar by adjusting
 * the container's top padding.
 */
using System;

using Xamarin.Forms;
using ElteVan.GUI.Contracts;
using XLabs.Forms.Controls;
using Autofac;
using ElteVan.Domain.Services.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json;

namespace ElteVan.GUI.Views
{
	public partial class WebNavigationPage : ContentPage, INavigationPage, IPresentationStyle, IPageAppearing
	{
		private ActivityView _activityView;
		private NavigationButton _backButton;
		private Label _titleLabel;

		public WebNavigationPage()
		{
			InitializeComponent ();
			// Starting at opacity 0 keeps the unfinished page hidden; the LoadFinished handler
			// fades it in once the activity view is dismissed.
			WebView.Opacity = 0;
			ActivityView.PresentActivityViewInAbsoluteLayout(Container);

			Container.BackgroundColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");

			WebView.WebViewBackingColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");
			WebView.LoadFinished += (object sender, EventArgs e) =>
			{
				ActivityView.DismissActivityView(() =>
				{
					WebView.FadeTo(1, 250, Easing.Linear);
				});
			};

			WebView.RegisterCallback ("Error", (string str) => {
				App.LoggerService.WriteMessage("Error occured while getting message details:\n" + str);
				Device.BeginInvokeOnMainThread(() => 
				{
					var webError = Newtonsoft.Json.JsonConvert.DeserializeObject<WebError>(str);
					var theResponse = new DomainResponse {
						Code = DomainResponseCode.Error,
						ErrorCode = webError.ErrorCode,
						Message = webError.ErrorMessage
					};
					// Unauthorized only broadcasts and keeps the page. Forbidden broadcasts and
					// then pops. InvalidID pops and then alerts with the server's message.
					// InternalServerError pops and then broadcasts. Any other code is only logged
					// above.
					if (webError.ErrorCode == ErrorCodes.UnauthorizedUser) {
						MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, theResponse);
					} else if (webError.ErrorCode == ErrorCodes.Forbidden) {
						MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, theResponse);
						NavigationManagerPage.PopPage(true);
					}
					else if (webError.ErrorCode == ErrorCodes.InvalidID) {
						NavigationManagerPage.PopPage (true);
						App.AlertPresenter.DisplayAlert (AppResources.ErrorTitle, theResponse.Message, AppResources.Ok);
					} else if (webError.ErrorCode == ErrorCodes.InternalServerError) {
						NavigationManagerPage.PopPage (true);
						MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, theResponse);
					}
				});
			});
		}


		protected ActivityView ActivityView
		{
			get {
				if (_activityView == null) {
					_activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
				}
				return _activityView;
			}
		}


		public HybridWebViewCustom GetWebView()
		{
			return this.WebView;
		}

		#region INavigationPage implementation

		public NavigationManagerPage NavigationManagerPage { get; set; }

		public bool ShowsNavigationBar	{ get { return true; } }

		public View NavPageContent { get { return Container; } }

		public virtual View LeftItem {
			get {
				if (_backButton == null) {
					// The back button is built with the NavigationManagerPage set at first read,
					// so that property must be assigned before the bar asks for LeftItem.
					_backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage(NavigationManagerPage);
				}
				return _backButton;
			}
		}

		public virtual View CenterItem {
			get {
				if (_titleLabel == null) {
					// The title label is built from Title on first read, so later Title changes
					// are not shown.
					_titleLabel = NavigationHelper.FormattedTitleForNavigationManagerPage (Title);
				}
				return _titleLabel;
			}
		} 

		public virtual View RightItem { get { return null; } }

		public virtual Color? NavigationBarColor { get { return null; } }

		public virtual void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
		{
			var currentTopPadding = Container.Padding.Top;
			if (animate) {
				// No animation is started when the padding already equals the bar height.
				if (currentTopPadding != barHeight) {
					// The padding is interpolated from the captured start value. For example, from
					// 0 to a 44 bar at time 0.5 gives 22.
					var paddingAnimation = new Animation((time) => {
						Container.Padding = new Thickness(Container.Padding.Left, (barHeight - currentTopPadding) * time + currentTopPadding, Container.Padding.Right, Container.Padding.Bottom);
					}, 0, 1, Easing.Linear);
					paddingAnimation.Commit(Container, "message-detail-padding", 1000, (uint)msecs, Easing.SinInOut, (d, b) => { });
				}
			} else {
				Container.Padding = new Thickness(Container.Padding.Left, barHeight, Container.Padding.Right, Container.Padding.Bottom);
			}
		}

		#endregion

		public PresentationStyle PreferredPresentationStyle { get { return PresentationStyle.Navigation; } }


		public virtual void PageWillBeShown()
		{
		}
		public virtual void PageWasShown()
		{
			// Forwarding to OnAppearing lets ContentPage appearing logic run when the navigation
			// manager shows this page.
			OnAppearing ();
		}
		public virtual void PageWillBeHidden()
		{
		}
		public virtual void PageWasHidden()
		{
		}
	}
}
