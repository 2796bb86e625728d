/*
 * Event detail page that shows the event's HTML in a WebView, plus a map and a directions button
 * when the event has locations. The constructor hides the content and the directions button, shows
 * an activity view over PageContainer and registers the web callbacks. LoadEvent runs only on the
 * first OnAppearing and sets the WebView URI, so Event must be assigned before the page appears.
 * The first LoadFinished calls the page's updateNativeHeight script and fades the content in. A
 * height reported through CalculatedHeight then dismisses the activity view, sizes the WebView and
 * fades the button in; any later load pops the page.
 */
using System;
using Autofac;

using Xamarin.Forms;

using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;

using ElteVan.Domain;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.Events
{
	public partial class HTMLEventDetailPage : GeneralNavigationPage, IEventDetailPage
	{
		/// <summary>
		/// False until the first LoadFinished; after that, each load is treated as navigating back
		/// and pops the page.
		/// </summary>
		private bool _completedInitialWebNavigation = false;
		protected ActivityView _activityView;
		/// <summary>
		/// Guards LoadEvent so that returning to this page does not insert a second map or set the
		/// URI again.
		/// </summary>
		private bool _hasAppreared = false;

		#region Constructors

		public HTMLEventDetailPage ()
		{
			InitializeComponent ();

			this.Title = AppResources.EventDetail;

			// hide the web view (or we'll see it draw from unstyled HTML to styled HTML
			// and get the height)
			this.Stack.Opacity = 0;

			// The button stays invisible until the height callback fades it in.
			this.DirectionsButton.Opacity = 0;

			// style
			this.PageContainer.BackgroundColor = TemplateFeatureEventsStylesheet.BackgroundColor;
			this.WebView.BackgroundColor = TemplateFeatureEventsStylesheet.BackgroundColor;

			// disable the web view's scrolling, we're managing the size
			this.WebView.ScrollingEnabled = false;

			// setup the web view callbacks
			this.WebView.RegisterCallback ("CalculatedHeight", (str) =>
			{

				// A value that does not parse as a double is dropped, which leaves the activity
				// view up and the WebView unsized.
				double height = 0;
				if (!Double.TryParse(str, out height))
				{
					return;
				}
				
				Device.BeginInvokeOnMainThread( () => 
					{
						this.ActivityView.DismissActivityView( () => 
						{
							// find the height of the web view
							this.WebView.HeightRequest = height;
							this.WebView.MinimumHeightRequest = height;

							// animate the directions button in!
							this.DirectionsButton.FadeTo(1,250);
						});
					});
			});

			this.WebView.RegisterCallback("HandleClick", (str) =>
			{
				// get address
				Uri uri = null;

				// RelativeOrAbsolute also accepts relative strings; anything that fails to parse
				// is ignored.
				if (Uri.TryCreate(str, UriKind.RelativeOrAbsolute, out uri))
				{
					PresentUri (uri);
				}
			});

			this.WebView.LoadFinished += (sender, e) => {

				Device.BeginInvokeOnMainThread( () => 
					{

						if(!_completedInitialWebNavigation)
						{
							this.WebView.CallJsFunction("updateNativeHeight");
							_completedInitialWebNavigation = true;
							this.Stack.FadeTo(1,250);
						}
						else
						{
							// called from web view navigating
							// back to this page
							this.NavigationManagerPage.PopPage (false);
						}
					
					});

			};

			this.ActivityView.PresentActivityViewInAbsoluteLayout(this.PageContainer);
		}


		#endregion

		#region IEventsDetailPage Properties

		public string EventID { get; set;}
		public Event Event {get;set;}



		#endregion

		#region Private Views

		/// <summary>
		/// Created and formatted on first access, which is the constructor's call to present it.
		/// </summary>
		protected ActivityView ActivityView
		{
			get {
				if (_activityView == null)
				{
					_activityView = new ActivityView().FormatActivityView();
				}
				return _activityView;
			}
		}

		#endregion

		#region Private Actions

		/// <summary>
		/// Opens the link in the view registered as WebPage with the page's background color; if
		/// that view is not an IWebPagePresenter, nothing is shown.
		/// </summary>
		protected void PresentUri( Uri uri)
		{
			Device.BeginInvokeOnMainThread( () => 
				{
					var nextPageContainer = ViewFactory.GetViewWithType("WebPage") as IPresentationStyle;

					var pageDisplay = nextPageContainer as IWebPagePresenter;

					if (pageDisplay != null)
					{
						pageDisplay.WebViewBackingColor = TemplateFeatureEventsStylesheet.BackgroundColor;
						pageDisplay.UrlString = uri.ToString ();

						// present the container
						this.NavigationManagerPage.PresentPage(nextPageContainer);
					}
				});
		}

		/// <summary>
		/// Appends &amp;eventID= and the ID to the event-detail API URL, so that URL must already
		/// carry a query string; a base ending in ?a=1 becomes ?a=1&amp;eventID= followed by the
		/// ID.
		/// </summary>
		protected void LoadEvent()
		{
			// With no Event set nothing loads, so the content stays hidden behind the activity
			// view.
			if (this.Event != null) 
			{
				if(this.Event.Locations == null || this.Event.Locations.Count == 0)
				{
					// there are not locations to display!

					// remove the button container
					this.Stack.Children.Remove(ButtonContainer);
				}
				else
				{
					// Only the first location is mapped; the map goes in at index 0, above the web
					// content, and the directions button calls its GetDirections.
					var mapView = new AddressMap();
		            
		            mapView.HeightRequest = 200;
		            mapView.Address = this.Event.Locations[0];
		            mapView.VerticalOptions = LayoutOptions.Start;
		            
		            // add the map!
		            this.Stack.Children.Insert(0, mapView);
		            
		            // when we get directions
		            this.DirectionsButton.ClickedHandler = () => {

		                mapView.GetDirections();
		            };
			   	}


				// create the URI
				this.WebView.Uri = new Uri(string.Format("{0}&eventID={1}", ApiUrls.GetEventDetail().ToString(), this.Event.ID));
			}
		}

		#endregion

		#region Overrides

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			if (!_hasAppreared)
			{
				_hasAppreared = true;
				// now load the event!
				this.LoadEvent();
			}
		}

		public override void PageWasHidden ()
		{
			base.PageWasHidden ();

			// After the base handling, a hide by the navigation manager is forwarded to
			// OnDisappearing.
			this.OnDisappearing ();
		}

		#endregion
	}
}
