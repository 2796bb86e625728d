/*
 * Drives the event-calendar screen: the calendar control reports taps on a month or a day, and
 * this page loads and shows the matching events. Picking a month fetches per-day event summaries
 * for the current business across that month and hands them back to the calendar. Picking a day
 * narrows the event list to that day and swaps the status label for the list. All visible changes
 * run on the main thread; iOS fades the label and list, while Android sets their opacity directly.
 * The page also takes part in the app's modal and navigation-manager hosting, with Container as
 * the content it lends to either host.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Domain.DTO.Core;

using Autofac;
using ElteVan.Domain;

namespace ElteVan.Template.Feature.Events
{
	public partial class EventsPage : ContentPage, IPresentationStyle, IModalPage, INavigationPage, IAuthPage, IPushNavigationActionPage, IPageAppearing, IDrilldown
	{
		public static readonly string TrackingCategory = "Calendar";
		/// <summary>
		/// Guards OnAppearing so the calendar is only initialized the first time the page appears.
		/// </summary>
		private bool _hasLoadedInitialCalendar = false;

		public EventsPage ()
		{
			InitializeComponent ();

			Title = Mobile.Localization.AppResources.EventCalendar;
			StatusLabel.Text = Mobile.Localization.AppResources.SelectDate.ToUpper ();


			//Initialize the calendar data
			Calendar.DaySelected = (CalendarDaySummary daySummary) => {
				// A day counts as having events only when it has a summary with at least one event
				// type; a null summary or an empty count falls to the "no events" branch.
				if (daySummary != null && daySummary.EventTypeCounts.Count > 0) {
					//Track it
					App.Tracker.RecordEvent(EventsPage.TrackingCategory, AnalyticsActions.Tapped, "Day", daySummary.Date.DayOfYear - System.DateTime.Now.DayOfYear);

					// The tapped day is labelled as UTC, and the list range runs from it to
					// exactly one day later.
					var convertedDate = DateTime.SpecifyKind (daySummary.Date, DateTimeKind.Utc);
					convertedDate = TimeZoneInfo.ConvertTime (convertedDate, TimeZoneInfo.Utc);

					// The event list and status label are touched from the main thread, since the
					// calendar callback may not arrive there.
					Device.BeginInvokeOnMainThread (() => {
						try {
							// iOS fades the label out and the list in over 250 ms each, while
							// Android sets the same end opacities at once.
							Device.OnPlatform(
								iOS: async () => {
									await StatusLabel.FadeTo(0.0, 250);
									EventList.SetRange (convertedDate, convertedDate.AddDays (1.0));
									await EventList.FadeTo(1.0, 250);
								},
								Android: () => {
									StatusLabel.Opacity = 0.0;
									EventList.SetRange (convertedDate, convertedDate.AddDays (1.0));
									EventList.Opacity = 1.0;
								}
							);
						}
						catch(Exception ex) {
							// Any UI exception is logged with its message and swallowed, so a
							// failed transition leaves the calendar usable.
							App.LoggerService.WriteMessage("Caught crash - A0 " + ex.Message);
						}
					});
				} else {
					// With no events, the label shows the upper-cased "no events" text at half
					// opacity and the list is hidden.
					var status = Mobile.Localization.AppResources.NoEvents.ToUpper();
					Device.BeginInvokeOnMainThread (() => {
						try {
							StatusLabel.Text = status;
							Device.OnPlatform(
								iOS: async () => {
									StatusLabel.FadeTo(0.5, 250);
									await EventList.FadeTo(0.0, 250);
								},
								Android: () => {
									StatusLabel.Opacity = 0.5;
									EventList.Opacity = 0.0;
								}
							);
						}
						catch(Exception ex) {
							App.LoggerService.WriteMessage("Caught crash - A1 " + ex.Message);
						}
					});
				}
			};

			Calendar.SelectionCleared = () => {
				StatusLabel.Text = Mobile.Localization.AppResources.SelectDate.ToUpper();
			};

			// Recorded as months away from today, e.g. choosing May in March records 2.
			Calendar.MonthSelected = (year, month) => {
				App.Tracker.RecordEvent(EventsPage.TrackingCategory, AnalyticsActions.Tapped, "Month", month - System.DateTime.Now.Month);
				Device.BeginInvokeOnMainThread (() => {
					try {
						StatusLabel.Text = Mobile.Localization.AppResources.Loading.ToUpper();
						Device.OnPlatform (iOS: () => {
							StatusLabel.FadeTo (0.5, 250);
							EventList.FadeTo (0.0, 250);
						}, Android: () => {
							StatusLabel.Opacity = 0.5;
							EventList.Opacity = 0.0;
						});
					}
					catch(Exception ex) {
						App.LoggerService.WriteMessage("Caught crash - B1 " + ex.Message);
					}
					// The range covers the whole month: for month 12 the end rolls over to the
					// first of January of the next year.
					var start = new DateTime (year, month, 1);
					var end = start.AddMonths (1);
					App.LoggerService.WriteMessage (start + " -- " + end);
					// Location is sent only when the location service is enabled; otherwise lat
					// and lon stay null.
					App.GetCurrentBusiness((businessDetail) => {
						//Get lat lon
						var locationService = App.Container.Resolve<ILocationService>();
						double? lat = null;
						double? lon = null;
						if (locationService.IsEnabled())
						{
							lat = locationService.GetLat();
							lon = locationService.GetLon();
						}

						var bs = App.Container.Resolve<IBusinessService> ();
						// Uses the first program of the current business, so Programs needs at
						// least one entry.
						bs.GetEventSummaries(businessDetail.ID, businessDetail.Programs[0].ID, start, end, lat, lon, Constants.InterestRadius, DistanceUOMSystem.Metric, CalendarEventsQuery.All,
							(summaryResponse) => {
								Device.BeginInvokeOnMainThread(() => {
									App.LoggerService.WriteMessage("START");
									// Ticks are 100-nanosecond units, so the logged TIME measures
									// how long PresentEvents took.
									var timer = DateTime.Now.Ticks;
									//Set the events once we receive them
									if (summaryResponse.Code == DomainResponseCode.Success)
										Calendar.PresentEvents (summaryResponse.Payload);
									else {
										// On a failed response the error is broadcast through
										// MessagingCenter and the calendar gets null instead of
										// summaries.
										MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, summaryResponse);
										Calendar.PresentEvents (null);
									}
									App.LoggerService.WriteMessage("TIME: " + (DateTime.Now.Ticks - timer));
								});
						}, (summaryException) => {
							// A transport exception is only broadcast; the calendar is not updated
							// and the label keeps showing the loading text.
							MessagingCenter.Send<object, Exception> (this, Constants.APIException, summaryException);
						});


					});
				});
			};
		}
		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			if(!_hasLoadedInitialCalendar)
			{
				_hasLoadedInitialCalendar = true;
				// The 100 ms timer defers initialization until after the page has appeared;
				// returning false stops it after one run.
				Device.StartTimer (TimeSpan.FromMilliseconds (100), () => {
					Calendar.InitializeCalendar ();

					return false;
				});
			}

			// The event list gets the navigation host each time the page appears, so it can push
			// detail pages once hosted.
			if (NavigationManagerPage != null) {
				EventList.PagePresenter = NavigationManagerPage;
			}
		}

		#region IPresentationStyle

		public PresentationStyle PreferredPresentationStyle 
		{
			get { return PresentationStyle.Navigation; }
		}

		#endregion

		#region IModalPage

		public View ModalContent 
		{
			get { return Container; }
		}

		public IModalPresenter PresentingPage { get; set; }

		public bool ShouldPresent (IModalPresenter presenter)
		{
			return true;
		}

		public async Task<bool> ShouldDismiss (IModalPresenter presenter)
		{
			return true;
		}

		public bool ShowCloseButton
		{
			get { return true; }
		}
		#endregion

		#region INavigationPage

		public void PageWillBeShown()
		{
		}

		public void PageWasShown()
		{
			// The navigation host re-runs OnAppearing here; the initialization flag keeps this
			// from rebuilding the calendar.
			this.OnAppearing ();
		}

		public void PageWillBeHidden()
		{
		}

		public void PageWasHidden()
		{
		}
		#endregion

		#region INavigationPage

		public NavigationManagerPage NavigationManagerPage { get; set; }

		public bool ShowsNavigationBar { get { return true; } }

		public View NavPageContent { get { return Container; } }

		public View LeftItem { 
			get 
			{ 
				return NavigationHelper.FormattedBackButtonForNavigationManagerPage (NavigationManagerPage); 
			}
		}

		public View CenterItem { 
			get 
			{ 
				return NavigationHelper.FormattedTitleForNavigationManagerPage (Title); 
			}
		}

		public View RightItem { 
			get
			{
				return null;
			}
		}

		public Color? NavigationBarColor {
			get {
				return null;
			}
		}

		public void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
		{
			//Use a percentage of the animation time and eased to match the header animation
			var currentTopPadding = Container.Padding.Top;
			if (animate) {
				// Animation is skipped when the padding already matches, e.g. going from 0 to a 64
				// bar at eased time 0.5 gives a top padding of 32.
				if (currentTopPadding != barHeight) {
					var animation = new Xamarin.Forms.Animation ((time) => {
						//time goes from 0 - 1 with an easing function, so we can just scale the padding linearly
						Container.Padding = new Thickness (Container.Padding.Left, (barHeight - currentTopPadding) * time + currentTopPadding, Container.Padding.Right, Container.Padding.Bottom);
					});
					animation.Commit (Container, "calendar-padding", rate: 1000, length: ((uint)msecs), easing: Easing.SinInOut, finished: (d, b) => {
					});
				}
			} else {
				// Without animation, the top padding jumps straight to the bar height and the
				// other three sides are kept.
				Container.Padding = new Thickness (Container.Padding.Left, barHeight, Container.Padding.Right, Container.Padding.Bottom);
			}
		}

		#endregion

		#region IAuthPage

		public bool PageRequiresAuth
		{
			get{ return false; }
		}

		#endregion

		#region IPushNavigationActionPage

		public void Navigate (PushNavigationAction navMessage)
		{
		}

		#endregion
	}
}
