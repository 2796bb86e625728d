/*
 * Shows one store location's details: name, distance, address, call and email buttons, weekly
 * opening hours, social links, and a map with a directions button. The page gets its Location in
 * one of two ways. Normally it uses the nearest-location lookup; after Navigate, it fetches the
 * location named by a push message. Both paths end in PresentLocation, which fills the views once
 * and then fades the content in over an activity spinner. In OnAppearing and on the
 * permission-granted message, the _accessedFromPush flag and a null Location together decide
 * whether a nearest lookup is still needed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Autofac;
using NodaTime;
using ElteVan.GUI.Views;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Helpers;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;
using System.Globalization;

namespace ElteVan.Template.Feature.Locations
{
  public partial class LocationDetailPage : ContentPage, INavigationPage, ILocationDetailScreen, IPushNavigationActionPage, IPageAppearing, IDrilldown, IPresentationStyle
  {
		/// <summary>
		/// Analytics category shared by the call and directions tap events.
		/// </summary>
		public static readonly string TrackingCategory = "LocationDetailPage";

    private ActivityView _activityView;
    /// <summary>
    /// Makes PresentLocation run only once. A second run would insert another map at the top and
    /// add the social buttons again.
    /// </summary>
    private bool _hasPresentedLocation;

    private NavigationButton _backButton;
    private Label _titleLabel;

    /// <summary>
    /// Set by Navigate so the nearest-location lookup never replaces the location named by a push
    /// message.
    /// </summary>
    private bool _accessedFromPush;

    public LocationDetailPage()
    {
      InitializeComponent();

      Title = AppResources.LocationDetail;

      // Kept invisible until PresentLocation fades it in after the data is shown.
      ScrollContainer.Opacity = 0;

      CallButton.ClickedHandler = async () =>
      {
        // Starts null; in C#, appending a string to a null string gives just the appended string.
        string phoneUri = null;

        if (!string.IsNullOrWhiteSpace(Location.PhoneNumber))
        {
          phoneUri += Location.PhoneNumber;
        }
        else
        {
          App.LoggerService.WriteMessage("Phone number non-existent, skipping...");
          return;
        }

        // The #STORENAME# token in the localized text becomes the location's name.
        string message = AppResources.CallText.Replace("#STORENAME#", Location.Name);

        AlertResult result = await App.AlertPresenter.DisplayAlert(AppResources.Call, message, AppResources.Cancel, AppResources.Call);

        // Any result other than Cancel counts as confirming the call.
        if (result != AlertResult.Cancel)
        {
          // -1 marks an unknown distance.
          double distance = Location.Address.DistanceFromUser.HasValue ? Location.Address.DistanceFromUser.Value : -1d;

          App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, "CallButton", distance);

          var r = new Regex("[^\\d]");

          phoneUri = r.Replace(phoneUri, string.Empty);

          phoneUri = "tel://" + phoneUri;

          Device.OpenUri(new Uri(Uri.EscapeUriString(phoneUri)));
        }
      };

      // Unlike calling, email asks for no confirmation; a failure to open the mailto link is
      // logged instead of thrown.
      EmailButton.ClickedHandler = () =>
      {
        if (!string.IsNullOrEmpty(Location.Email))
        {
          try
          {
            Device.OpenUri(new Uri("mailto:" + Location.Email));
          }
          catch (Exception ex)
          {
            App.LoggerService.WriteMessage("Error sending email: " + ex.Message);
          }
        }
      };

      // The spinner stays over Container until PresentLocation dismisses it.
      _activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
      _activityView.PresentActivityViewInAbsoluteLayout(Container, null);

      // If permission arrives after the page appeared without a location, and the page was not
      // opened from a push, this retries the nearest lookup.
      MessagingCenter.Subscribe<object>(this, Constants.LocationPermissionGranted, (sender) =>
      {
        if (!_accessedFromPush && Location == null)
        {
          LoadNearestLocation();
        }
      });
    }

    /// <summary>
    /// Ignores the count passed to the callback. The assignment and presentation are marshalled to
    /// the main thread because they touch views.
    /// </summary>
    protected void LoadNearestLocation()
    {
      LocationHelper.GetNearestLocation(null, (location, count) =>
      {
        Device.BeginInvokeOnMainThread(() =>
        {
          Location = location;
          PresentLocation();
        });
      });
    }

    /// <summary>
    /// Also called from PageWasShown, so it can run several times; the guard in PresentLocation
    /// makes repeats harmless. With location services off, it only starts updates and waits for the
    /// permission message to do the lookup.
    /// </summary>
    protected override void OnAppearing()
    {
      base.OnAppearing();

      ILocationService locationService = App.Container.Resolve<ILocationService>();

      if (!_accessedFromPush && Location == null)
      {
        if (locationService.IsEnabled())
        {
          LoadNearestLocation();
        }
        else
        {
          locationService.StartLocationUpdates();
        }
      }
      else
      {
        // After a push, Location may still be null while the fetch is pending. In that case
        // PresentLocation returns at once, and the fetch callback presents later.
        PresentLocation();

        if (!locationService.IsEnabled())
        {
          locationService.StartLocationUpdates();
        }
      }
    }

    public Location Location { get; set; }

    public void PresentLocation()
    {
      if (Location == null || _hasPresentedLocation)
      {
        return;
      }

      _hasPresentedLocation = true;

      LocationNameLabel.Text = Location.Name;

      // Distance is shown with one decimal, so 3.46 becomes "3.5" followed by the km or miles
      // suffix for the unit system, and is uppercased further down.
      if (Location.Address.DistanceFromUser.HasValue)
      {
        DistanceLabel.Text = Location.Address.DistanceFromUser.Value.ToString("F1");

        if (Location.Address.DistanceUOMSystem == DistanceUOMSystem.Metric)
        {
          DistanceLabel.Text += " " + AppResources.KmsAway;
        }
        else
        {
          DistanceLabel.Text += " " + AppResources.MilesAway;
        }
      }
      else
      {
        DistanceLabel.Text = null;
      }

      // Sections without data are removed from their parent stacks instead of being left empty.
      if (Location.Group != null && !string.IsNullOrEmpty(Location.Group.Name))
      {
        GroupNameLabel.Text = Location.Group.Name.ToUpper();
      }
      else
      {
        TopStack.Children.Remove(GroupNameLabel);
      }

      if (LocationNameLabel.Text != null)
      {
        LocationNameLabel.Text = LocationNameLabel.Text.ToUpper();
      }

      if (DistanceLabel.Text != null)
      {
        DistanceLabel.Text = DistanceLabel.Text.ToUpper();
      }

      if (Location.Address != null)
      {
        AddressLabel.Text = Location.Address.ToString().ToUpper();
      }

      // Without a phone number, both the call button and its spacer are removed.
      if (Location.PhoneNumber != null && Location.PhoneNumber.Length > 0)
      {
        PhoneLabelText.Text = Location.PhoneNumber;
      }
      else
      {
        TopStack.Children.Remove(CallButton);
        TopStack.Children.Remove(CallSpacer);
      }

      if (!string.IsNullOrEmpty(Location.Email))
      {
        EmailLabelText.Text = Location.Email;
      }
      else
      {
        TopStack.Children.Remove(EmailButton);
      }

      // Builds one row per day from Sunday to Saturday, and a missing or empty day gets null
      // periods. A divider follows every day but Saturday, giving six dividers between seven rows.
      if (Location.HoursOfOperation != null)
      {
        DayContainer.Children.Clear();

        HoursOfOperation hoursOfOperation = Location.HoursOfOperation;

        Action<List<OperatingPeriod>, DayOfWeek> createDay = (operatingPeriods, dayOfWeek) =>
        {
          var locationDay = new LocationDayView();

          if (operatingPeriods != null && operatingPeriods.Count > 0)
          {
            // Sorts in place by time of day, so the Location's own period lists are reordered, for
            // example 17:00 before 09:00 becomes 09:00, 17:00.
            operatingPeriods.Sort(delegate(OperatingPeriod p, OperatingPeriod q)
            {
              return p.Start.TickOfDay.CompareTo(q.Start.TickOfDay);
            });

            locationDay.OperatingPeriods = operatingPeriods;
          }
          else
          {
            locationDay.OperatingPeriods = null;
          }

          locationDay.DayOfWeek = dayOfWeek;
          DayContainer.Children.Add(locationDay);

          if (dayOfWeek != DayOfWeek.Saturday)
          {
            DayContainer.Children.Add(new BoxView()
              {
                BackgroundColor = Color.FromHex("#33000000"),
                HeightRequest = 1,
              }
            );
          }
        };

        createDay.Invoke(hoursOfOperation.Sunday, DayOfWeek.Sunday);
        createDay.Invoke(hoursOfOperation.Monday, DayOfWeek.Monday);
        createDay.Invoke(hoursOfOperation.Tuesday, DayOfWeek.Tuesday);
        createDay.Invoke(hoursOfOperation.Wednesday, DayOfWeek.Wednesday);
        createDay.Invoke(hoursOfOperation.Thursday, DayOfWeek.Thursday);
        createDay.Invoke(hoursOfOperation.Friday, DayOfWeek.Friday);
        createDay.Invoke(hoursOfOperation.Saturday, DayOfWeek.Saturday);
      }
      else
      {
        InfoStack.Children.Remove(MidStack);
      }

      if (Location.SocialLinks != null && Location.SocialLinks.Count > 0)
      {
        for (int i = 0; i < Location.SocialLinks.Count; i++)
        {
          SocialLink link = Location.SocialLinks[i];
          // Inserting at i + 1 keeps SocialStack's existing first child at the top and the links
          // in their list order below it.
          SocialStack.Children.Insert(i + 1, new SocialButton { Link = link });
        }
      }
      else
      {
        LowerStack.Children.Remove(SocialStack);
      }

      Address addressWithName = Location.Address;
      addressWithName.Name = Location.Name;

      var mapView = new AddressMap();
      mapView.HeightRequest = 200;
      mapView.Address = Location.Address;
      mapView.VerticalOptions = LayoutOptions.Start;

      // The handler is attached here because it needs mapView, which exists only once a location
      // has been presented.
      DirectionsButton.ClickedHandler = () =>
      {
        double distance = Location.Address.DistanceFromUser.HasValue ? Location.Address.DistanceFromUser.Value : -1d;

        App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, "GetDirections", distance);

        mapView.GetDirections();
      };

      // The map goes above everything else in RootStack.
      RootStack.Children.Insert(0, mapView);

      // Once the spinner is gone, the content fades from invisible to opaque over 250 ms.
      _activityView.DismissActivityView(() =>
      {
        ScrollContainer.FadeTo(1, 250, Easing.Linear);
      });
    }

    public void PageWillBeShown()
    {
    }

    public void PageWasShown()
    {
      // Each time the navigation manager shows the page, the appearing logic runs again.
      OnAppearing();
    }

    public void PageWillBeHidden()
    {
    }

    public void PageWasHidden()
    {
    }

    public NavigationManagerPage NavigationManagerPage { get; set; }

    public bool ShowsNavigationBar
    {
      get { return true; }
    }

    public Xamarin.Forms.View NavPageContent
    {
      get { return Container; }
    }

    public Xamarin.Forms.View LeftItem
    {
      get
      {
        // Created on first request and cached, so the bar always gets the same button instance.
        if (_backButton == null)
        {
          _backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage(NavigationManagerPage);
        }

        return _backButton;
      }
    }

    public Xamarin.Forms.View CenterItem
    {
      get
      {
        if (_titleLabel == null)
        {
          _titleLabel = NavigationHelper.FormattedTitleForNavigationManagerPage(Title);
        }
        
        return _titleLabel;
      }
    }

    public Xamarin.Forms.View RightItem
    {
      get { return null; }
    }

    public Color? NavigationBarColor
    {
      get { return null; }
    }

    /// <summary>
    /// Pushes the content below the navigation bar by setting the top padding to the bar height.
    /// When animated, the padding is interpolated from its current value to barHeight; going from 0
    /// to 64, time 0.5 gives 32. If the padding already equals barHeight, nothing happens.
    /// </summary>
    public void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
    {
      double currentTopPadding = Container.Padding.Top;

      if (animate)
      {
        if (currentTopPadding != barHeight)
        {
          var animation = new Animation(time =>
            {
              Container.Padding = new Thickness(
                Container.Padding.Left,
                ((barHeight - currentTopPadding) * time) + currentTopPadding,
                Container.Padding.Right,
                Container.Padding.Bottom);
            }, 0.0, 1.0, Easing.Linear);

          // The animation runs for msecs milliseconds, and the commit's SinInOut easing shapes its
          // progress.
          animation.Commit(Container, "location-detail-padding", rate: 1000, length: (uint)msecs, easing: Easing.SinInOut, finished: (d, b) =>
            {
            });
        }
      }
      else
      {
        Container.Padding = new Thickness(
          Container.Padding.Left,
          barHeight,
          Container.Padding.Right,
          Container.Padding.Bottom);
      }
    }

    /// <summary>
    /// Loads the location named by a push message. If the user has credentials, their account is
    /// fetched first so its postal code can go with the request; otherwise no postal code is sent.
    /// Failed responses and exceptions are broadcast as APIError or APIException messages instead
    /// of being shown here.
    /// </summary>
    public void Navigate(PushNavigationAction navMessage)
    {
      _accessedFromPush = true;

      var businessService = App.Container.Resolve<IBusinessService>();
      var userService = App.Container.Resolve<IUserAccountServiceV2>();
      var locationService = App.Container.Resolve<ILocationService>();

      Action<string> loadLocation = (postalCode) =>
      {
        // Coordinates are sent only when location services are enabled; otherwise both stay null.
        double? userLatitude = null, userLongitude = null;

        if (locationService.IsEnabled())
        {
          userLatitude = locationService.GetLat();
          userLongitude = locationService.GetLon();
        }

        // The distance unit follows the device's current region: metric regions get kilometres,
        // others miles.
        DistanceUOMSystem uom = RegionInfo.CurrentRegion.IsMetric ? DistanceUOMSystem.Metric : DistanceUOMSystem.Imperial;

        App.GetCurrentBusiness((businessDetail) =>
          {
            // The request uses the business's first program ID together with the push message's
            // identifier.
            businessService.GetLocation(businessDetail.ID, businessDetail.Programs[0].ID, userLatitude, userLongitude, postalCode, navMessage.Identifier, uom, (locationResponse) =>
              {
                Device.BeginInvokeOnMainThread(() =>
                  {
                    if (locationResponse.Code == DomainResponseCode.Success)
                    {
                      // Setting Location before PresentLocation matters, because PresentLocation
                      // returns early while Location is null.
                      Location = locationResponse.Payload;

                      PresentLocation();
                    }
                    else
                    {
                      MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, locationResponse);
                    }
                  });
              }, (locationException) =>
              {
                MessagingCenter.Send<object, Exception>(this, Constants.APIException, locationException);
              });
          });
      };

      if (userService.UserHasCredentials())
      {
        App.GetCurrentBusiness((businessDetail) =>
          {
            userService.GetUserAccount(businessDetail.ID, (userResponse) =>
              {
                if (userResponse.Code == DomainResponseCode.Success)
                {
                  loadLocation.Invoke(userResponse.Payload.Profile.GetPostalCode());
                }
                else
                {
                  MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, userResponse);
                }
              }, (userException) =>
              {
                MessagingCenter.Send<object, Exception>(this, Constants.APIException, userException);
              });
          });
      }
      else
      {
        loadLocation.Invoke(null);
      }
    }

    public PresentationStyle PreferredPresentationStyle
    {
      // Tells the navigation manager to present this page in navigation style.
      get { return PresentationStyle.Navigation; }
    }
  }
}
