/*
 * Shows the logged-in business's beacons in a list with two modes, lets the user pick one to
 * configure, and starts or stops beacon ranging as login state, app lifecycle and the selected
 * mode change. In the InRange mode the list is fed by ranging the business's beacons through
 * BeaconDetected. In the other mode a selection first ranges for that single beacon for about five
 * seconds before configuration may continue. The field _selectedBeacon is shared state between the
 * selection handler, its ranging callback, its one-second timer and HandleModeChange.
 * MessagingCenter notifications for new tokens, token destruction, resume and sleep drive
 * StartRangingBusinessBeacons and StopRangingBusinessBeacons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ElteVan.BeaconManager.Location;
using ElteVan.BeaconManager.Message;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Layouts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.BeaconManager
{
    public class BeaconListPage : GeneralNavigationPage, INavigationPage, IPageAppearing
    {
        /// <summary>
        /// Beacon being searched for after a selection outside InRange mode. It is cleared by the
        /// ranging callback on a match, or by HandleModeChange when switching to InRange, and the
        /// search timer ends once it is null.
        /// </summary>
        Beacon _selectedBeacon;

        ActivityView _activityView;
        /// <summary>
        /// Created on first access and then reused, so the activity view shown during a beacon
        /// search is the same instance that the match or timeout path dismisses.
        /// </summary>
        protected ActivityView ActivityView
        {
            get
            {
                if(_activityView == null)
                {
                    _activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
                }

                return _activityView;
            }
        }

        BeaconListLayout _container;
        /// <summary>
        /// Created lazily, but the constructor assigns it as Content, so it exists from
        /// construction onwards.
        /// </summary>
        protected BeaconListLayout Container
        {
            get
            {
                if(_container == null)
                {
                    _container = new BeaconListLayout();
                }

                return _container;
            }
        }

        //Navigation Items
        NavigationManagerPage _navPage;
        NavigationButton _menuButton;

        public BeaconListPage()
        {
            Title = "Beacon Manager";
            Content = Container;
            Content.BackgroundColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");

            // MultiplyAlpha(0.5) halves the background colour's alpha, so the list stays partly
            // visible behind the activity indicator.
            ActivityViewHelper.ActivityBackgroundColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor").MultiplyAlpha(0.5);
            ActivityViewHelper.ActivityFontColor = AppStylesheet.ColorFromKey("DarkFontColor");
            ActivityViewHelper.ActivityIndicatorColor = AppStylesheet.ColorFromKey("DarkFontColor");

            NavigationHelper.UseUpperCase = true;
            NavigationHelper.FontFamily = AppStylesheet.FontFromKey("Bold");
            NavigationHelper.FontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold");
            NavigationHelper.FontColor = AppStylesheet.ColorFromKey("LightFontColor");
            NavigationHelper.FontSize = 20;

            // Segment changes in the layout's selector are routed to HandleModeChange.
            Container.ClickHandler = HandleModeChange;

            // The filter is applied when the search bar's command fires, not on every text change.
            Container.BeaconSearchBar.SearchCommand = new Command(() =>
            {
                Container.List.SearchString = Container.BeaconSearchBar.Text;
            });

            Container.List.ItemSelected += (sender, e) =>
            {
                var selectedBeacon = e.SelectedItem as Beacon;
                var mode = Container.List.Mode;

                //Deselect list item
                Container.List.SelectedItem = null;

                if (selectedBeacon == null)
                {
                    App.LoggerService.WriteMessage("Selected item not a beacon... ignoring");
                    return;
                }

                //Delegate for navigation after ranging request (or option selection for admins)
                Action<Beacon> navigateFromBeacon = (beacon) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ActivityView.DismissActivityView();

                        // An empty Name on the tapped list item is treated as a beacon that was
                        // not detected.
                        if (String.IsNullOrEmpty(selectedBeacon.Name))
                        {
                            ActivityView.DismissActivityView(() =>
                            {
                                App.AlertPresenter.DisplayAlert("Beacon not detected", "To configure a beacon it must be detectable. Make sure the beacon is turned on and in range.", AppResources.Ok);
                            });
                        }
                        else if (beacon.ActiveIncentives != null && beacon.ActiveIncentives.Count > 1)
                        {
                            // The alert ends with the beacon's identity as three comma-separated
                            // values: ProximityUuid, Major and Minor.
                            await App.AlertPresenter.DisplayAlert("Unable to configure beacon", String.Format("Beacons with more than one attached activity can't be configured by this app. Please contact support with a screenshot of this message to activate.\n\nBeacon Information:\n{0},{1},{2}",
                                new object[] 
                                {
                        beacon.ProximityUuid,
                    beacon.Major.ToString(),
                    beacon.Minor.ToString()
                                                }), AppResources.Ok);
                        }
                        else if (beacon.ActiveIncentives == null || beacon.ActiveIncentives.Count == 0)
                        {
                            await App.AlertPresenter.DisplayAlert("Unable to configure beacon", String.Format("This beacon is not attached to an activity. Please contact support with a screenshot of this message to activate.\n\nBeacon Information:\n{0},{1},{2}",
                                                                                                            new object[] 
                                                                                                            {
                        beacon.ProximityUuid,
                        beacon.Major.ToString(),
                        beacon.Minor.ToString()
                                                            }), AppResources.Ok);
                        }
                        else
                        {
                            //Navigate to config options if the user is a business admin
                            var authService = App.Container.Resolve<IAuthService>();
                            // Asks which of the two beacon permissions the user holds; the result
                            // contains only the ones that matched.
                            var accessLevels = authService.MatchedUserAccessLevels(new[] { Domain.DTO.Business.V2.PermissionType.BeaconLocation, Domain.DTO.Business.V2.PermissionType.BeaconAdmin });

                            // With neither permission nothing is shown and only a log line is
                            // written; the activity view was already dismissed above.
                            if (accessLevels.Count == 0)
                            {
                                App.LoggerService.WriteMessage("User doesn't have any access levels, this shouldn't be... " + authService.AccessLevel);
                                return;
                            }

                            var result = AlertResult.Cancel;
                            var buttons = new[] { "Set Location", "Edit Message" };

                            // Admins choose an action; the button order makes Button1 "Set
                            // Location" and Button2 "Edit Message", and cancelling matches
                            // neither, so nothing opens. Users with only BeaconLocation go
                            // straight to the location page.
                            if (accessLevels.Contains(Domain.DTO.Business.V2.PermissionType.BeaconAdmin))
                            {
                                result = await App.AlertPresenter.DisplayAlert("Configuration", "Please choose an action", AppResources.Cancel, buttons);
                            }
                            else
                            {
                                result = AlertResult.Button1;
                            }

                            if (result == AlertResult.Button1)
                            {
                                var page = new SetBeaconLocationPage() { Beacon = selectedBeacon };

                                if (page != null)
                                {
                                    NavigationManagerPage.PresentPage(page);
                                }
                            }
                            else if (result == AlertResult.Button2)
                            {
                                var page = new SetBeaconMessagePage() { Beacon = selectedBeacon };
                                if (page != null)
                                {
                                    NavigationManagerPage.PresentPage(page);
                                }
                            }
                        }
                    });
                };

                // A row in InRange mode was just reported by ranging, so it is configured at once;
                // otherwise the beacon must be detected first.
                if (mode == BeaconListLayoutMode.InRange)
                {
                    navigateFromBeacon(selectedBeacon);
                }
                else
                {
                    App.LoggerService.WriteMessage("START LISTENING FOR BEACON: " + selectedBeacon.Major + " " + selectedBeacon.Minor);
                    // Ranging and the timeout timer start only in the callback passed to the
                    // activity view presentation.
                    ActivityView.PresentActivityViewInAbsoluteLayout(Container, () =>
                    {
                        // Stored in the field so the ranging callback and the timer can both see
                        // whether the search is still pending.
                        _selectedBeacon = selectedBeacon;

                        var locationService = App.Container.Resolve<ILocationService>();
                        // The callback can receive several beacons; the first one equal to the
                        // target stops ranging, continues to navigateFromBeacon and clears the
                        // field, which ends the timer on its next tick.
                        locationService.StartRangingBeacon(_selectedBeacon, (beacons) =>
                        {
                            foreach (var beacon in beacons)
                            {
                                if (beacon.Equals(_selectedBeacon))
                                {
                                    locationService.StopRangingBeacon();
                                    navigateFromBeacon(_selectedBeacon);
                                    _selectedBeacon = null;
                                    break;
                                }
                            }
                        });

                        // The timer ticks once per second and stops when it returns false. For
                        // example, on the tick where elapsed time reaches 5 seconds or more,
                        // ranging stops and the "Unable to detect beacon" alert is shown after the
                        // activity view is dismissed.
                        var startTime = DateTime.UtcNow;
                        Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                        {
                            // A null field means the beacon was found or the mode switched to
                            // InRange, so the timer ends without an alert.
                            if (_selectedBeacon == null)
                            {
                                return false;
                            }

                            var diff = DateTime.UtcNow.Subtract(startTime);
                            if (diff.TotalSeconds >= 5)
                            {
                                locationService.StopRangingBeacon();

                                Device.BeginInvokeOnMainThread(() =>
                        {
                            ActivityView.DismissActivityView(() =>
                                    {
                                        App.AlertPresenter.DisplayAlert("Unable to detect beacon", "To configure a beacon it must be detectable. Make sure the beacon is turned on and in range.", AppResources.Ok);
                                    });
                        });

                                return false;
                            }

                            return true;
                        });
                    });
                }
            };

            // The overlay's button opens the login page modally, but only if the factory returns
            // an IModalPage.
            Container.Overlay.GetButton().ClickedHandler = () =>
            {
                var modalPage = ViewFactory.GetViewWithType("LoginPage") as IModalPage;

                if (modalPage != null)
                {
                    NavigationManagerPage.PresentModalPage(modalPage);
                }
            };

            // Listen to user login credential changes and update state
            MessagingCenter.Subscribe<object, Credential>(this, Constants.SetNewTokens, (sender, credential) =>
            {
                var store = App.Container.Resolve<IPersistService>();
                store.SetValue<bool>(Constants.UserHasLoggedInKey, true);
                store.SetValue<bool>(Constants.UserAllowedBeacons, true);

                StartRangingBusinessBeacons();

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The overlay change is posted to the main thread because the message handler
                    // may run on another thread.
                    Container.ShowOverlay = false;
                });
            }, null);

            // Listen to will destroy tokens to unsubscribe to beacons
            MessagingCenter.Subscribe<object>(this, Constants.WillDestroyTokens, (sender) =>
            {
                StopRangingBusinessBeacons();
                Device.BeginInvokeOnMainThread(() =>
                {
                    Container.BeaconSearchBar.Text = null;
                    Container.List.Clear();
                    Container.List.SearchString = null;
                    Container.ShowOverlay = true;
                });
            }, null);

            // Ranging resumes with the app; StartRangingBusinessBeacons still applies its own
            // login and mode checks.
            MessagingCenter.Subscribe<object>(this, Constants.AppResumed, (sender) =>
            {
                StartRangingBusinessBeacons();
            }, null);

            MessagingCenter.Subscribe<object>(this, Constants.AppWentToSleep, (sender) =>
            {
                StopRangingBusinessBeacons();
            }, null);
        }

        /// <summary>
        /// Clears the search text on every mode change. Switching to InRange abandons any pending
        /// single-beacon search and ranges the business's beacons; any other mode stops ranging.
        /// </summary>
        protected async void HandleModeChange(BeaconListLayoutMode mode)
        {
            Container.BeaconSearchBar.Text = null;

            if (mode == BeaconListLayoutMode.InRange)
            {
                _selectedBeacon = null;
                StartRangingBusinessBeacons();
            }
            else
            {
                StopRangingBusinessBeacons();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Set default to what's currently visible
            if (Container.Selector.SelectedSegment == null)
            {
                Container.Selector.SelectedSegment = Container.Selector.Segments[0];
            }

            var authService = App.Container.Resolve<IAuthService>();

            // Without a user ID, the login overlay covers the list.
            if (String.IsNullOrEmpty(authService.UserID))
            {
                Container.ShowOverlay = true;
            }
        }

        /// <summary>
        /// Returns early, with a log line, if ranging is already running, no user is logged in, or
        /// the selector is not on InRange. Otherwise it ranges using the business ID as both
        /// ProximityUuid and RetailerID, with results delivered to BeaconDetected.
        /// </summary>
        protected void StartRangingBusinessBeacons()
        {
            var service = App.Container.Resolve<ILocationService>();
            var authService = App.Container.Resolve<IAuthService>();

            if (service.RangingBeacons)
            {
                App.LoggerService.WriteMessage("App already ranging for beacons");
                return;
            }

            if (String.IsNullOrEmpty(authService.UserID))
            {
                App.LoggerService.WriteMessage("User not logged in, skipping request to range beacons");
                return;
            }

            if (Container.Selector.SelectedSegment.Value != BeaconListLayoutMode.InRange)
            {
                App.LoggerService.WriteMessage("Selector not set to range, skipping request");
                return;
            }

            var beacon = new Beacon();
            beacon.ProximityUuid = authService.BusinessID;
            beacon.Major = -1;
            beacon.Minor = -1;
            beacon.RetailerID = authService.BusinessID;

            var success = service.StartRangingBeacon(beacon, BeaconDetected);

            // A false result is treated as the device lacking beacon support; on success the
            // list's cleanup timer starts, and StopRangingBusinessBeacons cancels it.
            if (!success)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.AlertPresenter.DisplayAlert("Unable to range beacons", "This device doesn't support beacon detection", AppResources.Ok);
                });
            }
            else
            {
                Container.List.StartCleanUpTimer();
            }
        }

        /// <summary>
        /// Stops ranging without checking whether ranging is active, so it can be called from any
        /// mode or lifecycle event.
        /// </summary>
        protected void StopRangingBusinessBeacons()
        {
            var service = App.Container.Resolve<ILocationService>();
            service.StopRangingBeacon();
            Container.List.CancelCleanUpTimer();
        }

        /// <summary>
        /// Logs each reported beacon's Major, Minor and Rssi, then queues a list update on the main
        /// thread.
        /// </summary>
        public void BeaconDetected(IEnumerable<Beacon> beacons)
        {
            foreach (var beacon in beacons)
            {
                App.LoggerService.WriteMessage(beacon.Major + "\t" + beacon.Minor + "\t" + beacon.Rssi);
                // The local copy gives each queued update its own captured beacon.
                var b = beacon;
                Device.BeginInvokeOnMainThread(() =>
                {
                    Container.List.UpdateBeacon(b);
                });

            }
        }

        #region NavBar

        public override bool ShowsNavigationBar
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Whenever a non-null manager is assigned, its navigation bar and modal container, header
        /// and title are styled; assigning null only stores it.
        /// </summary>
        public override NavigationManagerPage NavigationManagerPage
        {
            get
            {
                return _navPage;
            }
            set
            {
                _navPage = value;

                if (_navPage != null)
                {
                    _navPage.GetNavigationBar().SetDefaultBackgroundColor(AppStylesheet.ColorFromKey("SecondaryAccentColor"));
                    _navPage.GetNavigationBar().Margin = new Thickness(6.0);

                    _navPage.GetModalContainer().BackgroundColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");
                    _navPage.GetModalHeader().HeightRequest = 40.0;
                    _navPage.GetModalHeader().BackgroundColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");
                    _navPage.GetModalHeader().GetTitleLabel().FontFamily = AppStylesheet.FontFromKey("Bold");
                    _navPage.GetModalHeader().GetTitleLabel().FontSize = 20;
                    _navPage.GetModalHeader().GetTitleLabel().StandardColor = AppStylesheet.ColorFromKey("DarkFontColor");
                    _navPage.GetModalHeader().GetTitleLabel().FontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold");
                }
            }
        }

        /// <summary>
        /// The hamburger button is built once, from the NavigationManagerPage set at the time of
        /// first access.
        /// </summary>
        public override View LeftItem
        {
            get
            {
                if (_menuButton == null)
                {
                    _menuButton = NavigationHelper.FormattedButtonForNavigationManagerPage(ImageSource.FromFile("hamburger.png"), NavigationManagerPage);
                    // Opens the drawer page from the view factory, giving its layout content 20
                    // units of top padding before presenting it.
                    _menuButton.ClickedHandler = () =>
                    {
                        var drawerPage = ViewFactory.GetViewWithType("MorePage") as IDrawerPage;
                        var layout = drawerPage.Content as Layout;
                        if (layout != null)
                            layout.Padding = new Thickness(0, 20, 0, 0);
                        
                        if (drawerPage != null)
                        {
                            NavigationManagerPage.PresentDrawer(drawerPage);
                        }
                    };
                }
                return _menuButton;
            }
        }
        #endregion
    }
}
