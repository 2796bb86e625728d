/*
 * Modal page for choosing a beacon's location by panning a map under its crosshair, naming it, and
 * saving both through the admin service. Beacon must be set before the page first appears, because
 * building Stack and NameEntry reads Beacon.Address for the start position and the name.
 * OnAppearing adds and fades in the content, records the initial name and position, and starts
 * location updates. The SAVE button and the save prompt in ShouldDismiss both go through
 * UpdateLocation. It covers the page with an activity view, fetches the business, sends the
 * location for the business's first program, and handles the reply on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ElteVan.BeaconManager.Location
{
    public class SetBeaconLocationPage : GUI.Views.GeneralNavigationPage
    {
        #region  Local Variables

        AbsoluteLayout _container;
        StackLayout _stack;
        AdjustableMap _map;
        StackLayout _nameStack;
        TextEntryView _nameEntry;
        BadgedStateTextButton _button;
        ActivityView _activityView;
        Xamarin.Forms.Maps.Position _initialPosition;
        string _initialName;
        /// <summary>
        /// Cleared after a successful save so that ShouldDismiss lets the page close without
        /// comparing for changes.
        /// </summary>
        bool _shouldCheckForChanges;

        #endregion Local Variables
        public SetBeaconLocationPage()
        {
            Title = "Set Location";
            Content = Container;
            _shouldCheckForChanges = true;

            // When location permission is granted, a map that started at the device position (no
            // saved address) is recentred once on the current fix. The flag is cleared so later
            // grants leave the map alone, and the map is moved on the main thread.
            MessagingCenter.Subscribe<object>(this, Domain.Constants.LocationPermissionGranted, sender => {
                Device.BeginInvokeOnMainThread(() => {
                   if (StartedWithUserLocation)
                   {
                        StartedWithUserLocation = false;
                        var locationService = App.Container.Resolve<ILocationService>();

                        Map.Center = new Position(locationService.GetLat(), locationService.GetLon());
                   }
                });
            });
        }

        protected bool StartedWithUserLocation { get; set; }
        public Domain.DTO.Business.V2.Beacon Beacon { get; set; }

        #region Lazy Loading Properties

        protected AbsoluteLayout Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new AbsoluteLayout();
                    _container.BackgroundColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");
                    // Proportional flags with bounds (0, 0, 1, 1) make the container fill its
                    // parent if that parent is an absolute layout.
                    AbsoluteLayout.SetLayoutFlags(_container, AbsoluteLayoutFlags.All);
                    AbsoluteLayout.SetLayoutBounds(_container, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
                }
                return _container;
            }
        }

        protected StackLayout Stack
        {
            get
            {
                if (_stack == null)
                {
                    _stack = new StackLayout();
                    // Starts invisible; OnAppearing fades it to full opacity.
                    _stack.Opacity = 0;
                    _stack.Spacing = 0;
                    Position position;
                    // Beacon must be non-null here. With no saved address the map starts at the
                    // device's current position, and StartedWithUserLocation is set so a later
                    // permission grant can recentre it. Otherwise the map starts at the saved
                    // coordinates.
                    if (Beacon.Address == null)
                    {
                        StartedWithUserLocation = true;
                        var locationService = App.Container.Resolve<ILocationService>();
                        position = new Position(locationService.GetLat(), locationService.GetLon());
                    }
                    else
                    {
                        position = new Position(Beacon.Address.Latitude, Beacon.Address.Longitude);
                    }
                    Map.Center = position;
                    _stack.Children.Add(Map);
                    _stack.Children.Add(NameStack);
                    // The padding keeps the SAVE button 20 units from the sides and bottom; the
                    // button fills the rest through its proportional bounds.
                    var buttonContainer = new AbsoluteLayout
                        {
                            HorizontalOptions = LayoutOptions.Fill,
                            Padding = new Thickness(20f, 0f, 20f, 20f)
                        };
                    buttonContainer.Children.Add(Button);
                    _stack.Children.Add(buttonContainer);
                }
                return _stack;
            }
        }

        protected AdjustableMap Map
        {
            get
            {
                if (_map == null)
                {
                    _map = new AdjustableMap();
                    _map.HeightRequest = 250;
                }

                return _map;
            }
        }

        protected StackLayout NameStack
        {
            get
            {
                if (_nameStack == null)
                {
                    _nameStack = new StackLayout();
                    _nameStack.Padding = new Thickness(20f);
                    _nameStack.Spacing = 0;
                    // Expanding lets the name section take the stack's spare height, so the button
                    // container stays below it at the bottom.
                    _nameStack.VerticalOptions = LayoutOptions.StartAndExpand;

                    _nameStack.Children.Add(new Label
                        {
                            Text = "LOCATION NAME",
                            FontFamily = AppStylesheet.FontFromKey("Bold"),
                            FontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold"),
                            TextColor = AppStylesheet.ColorFromKey("DarkFontColor")
                        });

                    _nameStack.Children.Add(NameEntry);
                }

                return _nameStack;
            }
        }

        protected TextEntryView NameEntry
        {
            get
            {
                if (_nameEntry == null)
                {
                    _nameEntry = new TextEntryView();
                    _nameEntry.GetEntry().Placeholder = "REQUIRED";
                    _nameEntry.GetEntry().FontFamily = AppStylesheet.FontFromKey("Regular");
                    _nameEntry.GetEntry().FontAttributes = AppStylesheet.FontAttributeFromFontKey("Regular").ToString();
                    _nameEntry.GetEntry().FontSize = 18;
                    _nameEntry.BackgroundColor = Color.White;
                    _nameEntry.ErrorBackgroundColor = Color.White;

                    // The entry is prefilled only with a non-empty saved name; otherwise it shows
                    // the REQUIRED placeholder.
                    if (Beacon.Address != null
                        && !string.IsNullOrEmpty(Beacon.Address.Name))
                    {
                        _nameEntry.SetValue(Beacon.Address.Name);
                    }
                }

                return _nameEntry;
            }
        }

        protected BadgedStateTextButton Button
        {
            get
            {
                if (_button == null)
                {
                    _button = new BadgedStateTextButton();
                    _button.Text = "SAVE";
                    _button.StandardBackgroundColor = AppStylesheet.ColorFromKey("PrimaryAccentColor");
                    _button.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor(_button.StandardBackgroundColor);
                    _button.ClickedHandler = () => UpdateLocation();
                    AbsoluteLayout.SetLayoutFlags(_button, AbsoluteLayoutFlags.All);
                    AbsoluteLayout.SetLayoutBounds(_button, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
                }

                return _button;
            }
        }
            
        #endregion

        #region Lifecycle

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs again each time the page reappears, but Stack is added to
            // Container only once.
            if (!Container.Children.Contains(Stack))
                Container.Children.Add(Stack, new Xamarin.Forms.Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            // Reveals the stack that was built with opacity 0.
            Stack.FadeTo(1);

            // Without an address the initial values keep their defaults, a null name and position
            // (0, 0), and HasChanges compares against those.
            if (this.Beacon != null && this.Beacon.Address != null)
            {
                _initialName = this.Beacon.Address.Name;
                _initialPosition = new Position(Beacon.Address.Latitude, Beacon.Address.Longitude);
            }

            App.Container.Resolve<ILocationService>().StartLocationUpdates();
        }

        protected ActivityView ActivityView
        {
            get
            {
                if (_activityView == null)
                {
                    _activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
                }
                return _activityView;
            }
        }

        /// <summary>
        /// An empty name only sets a validation error on the entry, and a missing Beacon is only
        /// logged; neither shows the activity view. Otherwise the save runs behind the activity
        /// view. On success the page is dismissed and then BeaconChanged is broadcast with the
        /// beacon. An unauthorized reply is only broadcast as APIError. Any other failure, or an
        /// exception, dismisses the activity view, shows an alert, and broadcasts APIError or
        /// APIException.
        /// </summary>
        protected void UpdateLocation()
        {
            string locName = NameEntry.GetValue();

            if (string.IsNullOrEmpty(locName))
            {
                NameEntry.ValidationErrors = new List<string>() { "A name must be specified" };
                return;
            }

            if (this.Beacon == null)
            {
                App.LoggerService.WriteMessage("A beacon isn't specified");
                return;
            }

            ActivityView.PresentActivityViewInAbsoluteLayout(Container, () =>
                {
                    var adminService = App.Container.Resolve<Domain.Services.Contracts.V2.IProgramAdminService>();
                    var authService = App.Container.Resolve<IAuthService>();

                    App.GetBusiness(authService.BusinessID, (business) =>
                        {
                            // The location is stored under business.Programs[0], using whatever
                            // Map.Center returns when the business callback runs, not when SAVE
                            // was tapped.
                            adminService.SetLocation(business.ID, business.Programs[0].ID, Beacon.BeaconId, locName, Map.Center.Latitude, Map.Center.Longitude, (response) =>
                                {
                                    // Both reply callbacks switch to the main thread before
                                    // touching the page, alerts or navigation.
                                    Device.BeginInvokeOnMainThread(() =>
                                        {
                                            if (response.Code == Domain.DTO.Core.DomainResponseCode.Success)
                                            {
                                                // Cleared before dismissing, so the ShouldDismiss
                                                // check reached through DismissModalPage returns
                                                // true and does not prompt again.
                                                this._shouldCheckForChanges = false;

                                                PresentingPage.DismissModalPage(() => {
                                                    MessagingCenter.Send<object, Domain.DTO.Business.V2.Beacon>(this, Domain.Constants.BeaconChanged, this.Beacon);
                                                    });
                                            }
                                            else if (response.ErrorCode == Domain.ErrorCodes.UnauthorizedUser)
                                            {
                                                // In this branch the activity view is not dismissed
                                                // here, and no alert is shown.
                                                MessagingCenter.Send<object, Domain.DTO.Core.DomainResponse>(this, Domain.Constants.APIError, response);
                                            }
                                            else
                                            {
                                                ActivityView.DismissActivityView(() =>
                                                    {
                                                        App.AlertPresenter.DisplayAlert("Unable to set location", response.Message, Mobile.Localization.AppResources.Ok, null);
                                                        MessagingCenter.Send<Object, Domain.DTO.Core.DomainResponse>(this, Domain.Constants.APIError, response);
                                                    });
                                            }

                                        });
                                }, (exception) => {
                                    Device.BeginInvokeOnMainThread(() =>
                                        {
                                            ActivityView.DismissActivityView(() =>
                                                {
                                                    App.AlertPresenter.DisplayAlert("Exception", exception.Message, Mobile.Localization.AppResources.Ok, null);
                                                    MessagingCenter.Send<Object, Exception>(this, Domain.Constants.APIException, exception);
                                                });
                                        });
                                });
                        });
                });
            }

        public override GUI.Contracts.PresentationStyle PreferredPresentationStyle
        {
            // Modal presentation is what routes closing through ShouldDismiss and lets a
            // successful save use PresentingPage.DismissModalPage.
            get { return GUI.Contracts.PresentationStyle.Modal; }
        }

        /// <summary>
        /// Returns true when the name differs or the map centre has moved past the tolerance in
        /// PositionsAreDifferent. string.Equals compares ordinally and case-sensitively, so a null
        /// initial name and an empty entry count as different.
        /// </summary>
        protected bool HasChanges()
        {
            string name = NameEntry.GetValue();
            Position position = Map.Center;

            if (PositionsAreDifferent(position, _initialPosition)
                || !string.Equals(name, _initialName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The tolerance is 0.00001 degrees on each axis, about a metre of latitude. Example:
        /// latitudes 47.50000 and 47.500008 differ by 0.000008, which counts as the same, while
        /// 47.50002 differs by 0.00002, which counts as different.
        /// </summary>
        bool PositionsAreDifferent(Position p0, Position p1)
        {
            if (Math.Abs(p0.Latitude - p1.Latitude) > 0.00001
                || Math.Abs(p0.Longitude - p1.Longitude) > 0.00001)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returning true lets the page close. After a successful save it closes at once, and with
        /// no changes it also closes. With changes the user is asked: a Cancel result closes
        /// without saving. Any other answer starts UpdateLocation and keeps the page open, and a
        /// successful save then dismisses it.
        /// </summary>
        public override async Task<bool> ShouldDismiss(GUI.Contracts.IModalPresenter presenter)
        {
            if (!_shouldCheckForChanges)
            {
                return true;
            }
            else if (HasChanges())
            {
                GUI.Models.AlertResult result = await App.AlertPresenter.DisplayAlert(
                          Mobile.Localization.AppResources.SaveChanges,
                          Mobile.Localization.AppResources.SaveChangesBody,
                          Mobile.Localization.AppResources.No,
                          new string[] { Mobile.Localization.AppResources.Save }
                      );

                if (result == GUI.Models.AlertResult.Cancel)
                {
                    return true;
                }

                UpdateLocation();
                return false;
            }

            return true;
        }

        #endregion
    }
}
