/*
 * The "more" menu page loads its rows from the GUI content service each time it appears, and
 * covers the list with an activity view while it waits. Tapped rows of the page, web page, sign-in
 * and sign-out types go to HandleAction. Switch rows reach HandleAction through their cell's
 * responder. The constructor caches a location count and the nearest location in static fields;
 * HandleAction uses them to open a single location's detail page in place of a multi-location
 * page. PageWasShown calls OnAppearing again, so content reloads whenever the presenter shows the
 * page.
 */
using System;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.AlertHandling;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Feature.Menu
{
    public partial class MorePage : ContentPage, IActionCellResponder, IPagePresenterConsumer, IPageAppearing, IDrawerPage
    {
        /// <summary>
        /// Static, so every instance shares it. It is filled by the callback started in the
        /// constructor and stays 0 until that callback runs, so no multi-location redirect happens
        /// before then.
        /// </summary>
        static int _numberOfLocations = 0;
        static Location _nearestLocation;

        ActivityView _activityView;

        public MorePage()
        {
            InitializeComponent();

            StyledSwitch.SwitchColor = TemplateFeatureMenuStylesheet.SwitchColor;
            ListView.BackgroundColor = TemplateFeatureMenuStylesheet.BackgroundColor;

            _activityView = new ActivityView ();
            _activityView.BackgroundColor = TemplateFeatureMenuStylesheet.BackgroundColor;
            _activityView.GetLabel().TextColor = TemplateFeatureMenuStylesheet.ActionFontColor;
            _activityView.GetIndicator().Color = TemplateFeatureMenuStylesheet.ActionFontColor;
            _activityView.PresentActivityViewInAbsoluteLayout (Container);

            ListView.SeparatorVisibility = SeparatorVisibility.None;

            // Only navigation and sign-in/out types act on selection. Header rows and
            // AdjustSetting rows, whose switch handles them, only have their selection cleared.
            ListView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem is ActionCellModel)
                {
                    var actionCellModel = e.SelectedItem as ActionCellModel;
                    if (actionCellModel != null)
                    {
                        if (actionCellModel.ActionType == ActionType.PresentPage ||
                            actionCellModel.ActionType == ActionType.PresentWebPage ||
                            actionCellModel.ActionType == ActionType.SignOut ||
                            actionCellModel.ActionType == ActionType.SignIn)
                        {
                            HandleAction((ActionCellModel)e.SelectedItem);
                        }
                    }
                    // Clearing the selection raises ItemSelected again with a null item, which the
                    // type check ignores. It also lets the same row be tapped again.
                    ListView.SelectedItem = null;
                }
            };

            LocationHelper.GetNearestLocation (null, 
                (Location location, int locCount) => {
                    _numberOfLocations = locCount;
                    _nearestLocation = location;
                });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.LoggerService.WriteMessage("OnAppearing");

            // Whether the user has credentials is passed along, so the returned rows can differ
            // between signed-in and signed-out users.
            var userManager = App.Container.Resolve<IUserAccountServiceV2>();

            GUIContentService.SharedService.GetBottomBarContent(
                this,
                userManager.UserHasCredentials(),
                (bottomContentResponse) =>
                {
                    // Both callbacks marshal to the main thread because they change the list and
                    // the activity view.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (bottomContentResponse.Code == Domain.DTO.Core.DomainResponseCode.Success)
                        {
                            ListView.ItemsSource = bottomContentResponse.Payload;

                            _activityView.DismissActivityView ();
                        }
                        else
                        {
                            // A non-success code is broadcast under Constants.APIError so other
                            // code can react; ItemsSource keeps its earlier rows.
                            MessagingCenter.Send<object, Domain.DTO.Core.DomainResponse>(this, Constants.APIError, bottomContentResponse);
                        }
                    });
                },
                (bottomContentException) =>
                {
                    App.LoggerService.WriteMessage("GetBottomBarContent failed: " + bottomContentException);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _activityView.DismissActivityView ();
                    });
                });
        }

        /// <summary>
        /// The analytics label is Target alone, or Target + " - " + UrlString when a URL is
        /// present; for example, "Help" with "faq" records "Help - faq".
        /// </summary>
        public async void HandleAction(ActionCellModel model)
        {
            var temp = model.Target;
            if (model.UrlString != null)
            {
                temp = temp + " - " + model.UrlString;
            }
            App.Tracker.RecordEvent("MoreMenu", AnalyticsActions.Tapped, temp, 0);

            // Does anything only when the "LoginPage" view is both an ILoginPage and an
            // IPresentationStyle. It then presents that view, destroys the stored credentials and
            // sends LogoutMessage.
            Action showLoginPage = () =>
            {
                var authPageView = ViewFactory.GetViewWithType("LoginPage");
                if (authPageView is ILoginPage)
                {
                    var presentationStyle = authPageView as IPresentationStyle;
                    if (presentationStyle != null)
                    {
                        PagePresenter.PresentPage(presentationStyle);

                        LoginHelper.DestroyUserCredentials();
                        MessagingCenter.Send<object>(this, Domain.Constants.LogoutMessage);
                    }
                }
            };


            // An async lambda stored as an Action, so callers do not wait for the alert. They
            // return at once, and the requested navigation is dropped.
            Action showLoginRequiredAlert = async () => {
                var result = await AppAlerts.ShowLoginAlert();
                if (result != AlertResult.Cancel) {
                    App.LoggerService.WriteMessage ("SHOW LOGIN");
                }
            };

            var userManager = App.Container.Resolve<IUserAccountServiceV2> ();

            // Each page-presenting branch does nothing while PagePresenter is null.
            if (model.ActionType == ActionType.PresentPage)
            {
                //present the page
                if (this.PagePresenter != null)
                {
                    IPresentationStyle page = ViewFactory.GetViewWithType (model.Target) as IPresentationStyle;

                    // With exactly one known location, the multi-location page is replaced by a
                    // detail page for the cached nearest location.
                    if (page is IMultiLocationPage && _numberOfLocations == 1) {
                        page = ViewFactory.GetViewWithType ("LocationDetailPage") as IPresentationStyle;
                        var locDetailPage = page as ILocationDetailScreen;
                        if (locDetailPage != null) {
                            locDetailPage.Location = _nearestLocation;
                        }
                    }


                    // The auth check runs on the page chosen after any swap, so the detail page's
                    // own requirement decides.
                    var authpage = page as IAuthPage;
                    if (authpage != null)
                    {
                        if (authpage.PageRequiresAuth && !userManager.UserHasCredentials())
                        {
                            showLoginRequiredAlert ();
                            return;
                        }
                    }

                    if (page != null)
                    {
                        PagePresenter.PresentPage(page);
                    }
                    else
                    {
                        App.LoggerService.WriteMessage("Can't locate page: " + model.Target);
                    }
                }
            }
            else if (model.ActionType == ActionType.PresentWebPage)
            {
                //present the page
                if (this.PagePresenter != null)
                {
					// The auth check comes before both launch paths, so external and sandboxed
					// URLs also need credentials when UrlHelper says so.
					if (UrlHelper.UrlRequiresAuthedUser(model.UrlString) && !userManager.UserHasCredentials())
                    {
                        showLoginRequiredAlert ();
                        return;
                    }

					if (model.DeviceLaunch)
					{
						UrlHelper.LaunchExternalUrl(model.UrlString, model.ErrorTitle, model.ErrorMessage, model.ErrorAction, model.ErrorUrl, true);
						return;
					}

                    if (model.UseSandboxedWebview)
                    {
                        UrlHelper.LaunchUrlInSandbox(model.UrlString, true);
                        return;
                    }

                    // For an in-app web page, the URL is passed in, and a ContentPage takes the
                    // row's PrimaryText as its title.
                    IPresentationStyle page = ViewFactory.GetViewWithType(model.Target) as IPresentationStyle;
                    if (page is IWebPagePresenter)
                    {
                        ((IWebPagePresenter)page).UrlString = model.UrlString;

                        if (page is ContentPage)
                        {
                            ((ContentPage)page).Title = model.PrimaryText;
                        }
                    }

                    PagePresenter.PresentPage(page);
                }
            }
            else if (model.ActionType == ActionType.AdjustSetting)
            {
                // The result callback only logs; a null preference means the change failed, and
                // the switch keeps the value already written to the model.
                App.LoggerService.WriteMessage("SET: " + model.Target + " --> " + model.Setting);

                var notificationSettings = App.Container.Resolve<INotificationSettingsManager>();
                notificationSettings.SetPreference(
                    model.NotificationType, 
                    model.Setting, 
                    (pref) => {
                        if (pref != null) {
                            App.LoggerService.WriteMessage ("SUCCESS");
                        } else {
                            App.LoggerService.WriteMessage ("SETTING MODIFCATION FAILED");
                        }
                    },
                    null);
            }
            else if (model.ActionType == ActionType.SignIn)
            {
                // Signing in goes through the same helper as signing out, so it also clears
                // credentials and broadcasts LogoutMessage before the login view shows.
                showLoginPage ();
            }
            else if (model.ActionType == ActionType.SignOut)
            {
                // "No" is the cancel button and "Yes" the only extra one; any result other than
                // Cancel goes on to sign out.
                var result = await App.AlertPresenter.DisplayAlert(AppResources.SignOut, AppResources.SignOutConfirm,
                    AppResources.No, new string[]
                    {
                        AppResources.Yes
                    });

                if (result != AlertResult.Cancel)
                {
                    showLoginPage ();
                    LoginHelper.DestroyUserCredentials();
                }
            }
        }
			
		public void PageWillBeShown()
		{
		}
		
		/// <summary>
		/// Called by the page presenter; it runs the same reload as the platform's OnAppearing.
		/// </summary>
		public void PageWasShown()
		{
			this.OnAppearing();
		}
		
		public void PageWillBeHidden()
		{
		}
		
		public void PageWasHidden()
		{
		}
		
		/// <summary>
		/// Set by whoever presents this page; while it is null, HandleAction cannot present pages
		/// or web pages.
		/// </summary>
		public IPagePresenter PagePresenter
		{
			get;
			set;
		}

        /// <summary>
        /// Explicit implementation that hands the drawer the page's current Content view.
        /// </summary>
        View IDrawerPage.Content
        {
            get
            {
                return base.Content;
            }
        }
    }
}
