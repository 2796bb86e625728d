using System;
using Autofac;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using ElteVan.Template.Feature.Locations;
using Xamarin.Forms;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Locations
{
	public partial class LocationsPage : ContentPage, INavigationPage, IPresentationStyle, IAuthPage, IPushNavigationActionPage, IMultiLocationPage, IPageAppearing, IDrilldown
    {
        public static readonly string TrackingCategory = "LocationListPage";

		private AbsoluteLayout _layout;
		private LocationListView _locationList;
		private bool _hasAppeared = false;

		private NavigationButton _backButton;
		private Label _titleLabel;

		public LocationsPage ()
		{
			InitializeComponent ();

            Content = Container;
            Title = AppResources.Locations;

            // Clearing SelectedItem at the end raises ItemSelected again with a null item, so the
            // null check below also lets that second event pass without doing anything.
            LocationsListView.ItemSelected += (sender, e) => {
                var selectedLocation = e.SelectedItem as Location;
                if (selectedLocation != null)
                {
                    // The row's position in the list's model content is sent as the event value,
                    // alongside the store name.
                    int index = LocationsListView.ModelContent.IndexOf(selectedLocation);
                    App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, selectedLocation.Name, index);

                    // The detail page is only pushed if the created view is both an
                    // INavigationPage and an ILocationDetailScreen. Otherwise the tap is recorded
                    // but nothing opens.
                    var viewController = ViewFactory.GetViewWithType("LocationDetailPage");

                    var page = viewController as INavigationPage;

                    if (page != null)
                    {
                        var lPage = page as ILocationDetailScreen;
                        if (lPage != null)
                        {
                            lPage.Location = selectedLocation;
                            NavigationManagerPage.PushPage(page, /*showNextButton*/ true);
                        }
                    }
                }

                // Deselecting lets the same row be tapped again to reopen its detail page.
                LocationsListView.SelectedItem = null;
            };
		}

		// Accessors to replace when overriding the view
		protected virtual Layout Container {
			get {
				if (_layout == null)
				{
					_layout = new AbsoluteLayout();
                    _layout.BackgroundColor = TemplateFeatureLocationsStylesheet.BackgroundColor;
					// Proportional bounds of 0,0,1,1 with all flags make the list fill the whole
					// layout.
					AbsoluteLayout.SetLayoutFlags(LocationsListView, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds(LocationsListView, new Rectangle(0, 0, 1, 1));
					_layout.Children.Add(LocationsListView);
				}

				return _layout;
			}
		}

		// Accessors to replace when overriding the view
		protected LocationListView LocationsListView {
			get {
				if (_locationList == null)
				{
					_locationList = new LocationListView();
					_locationList.BackgroundColor = Color.Transparent;
					_locationList.HasUnevenRows = true;
					// The factory reads CellTemplate for each cell it needs, and the getter
					// returns a new cell every time, so cells are never shared.
					_locationList.ItemTemplate = new DataTemplate(() => CellTemplate);
				}

				return _locationList;
			}
		}

		protected virtual ViewCell CellTemplate {
			get {
				return new LocationViewCell();
			}
		}


		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// This runs on every appearance, including each PageWasShown, so location updates are
			// started again every time the page is shown.
			ILocationService client = App.Container.Resolve<ILocationService>();
	        client.StartLocationUpdates();

			// Only the go ahead and load the first page of data the very first time we appear.
			if (!_hasAppeared) {
				_hasAppeared = true;
				InitialLoad ();
			}
		}
			
		protected virtual void InitialLoad ()
		{
			LocationsListView.LoadFirstPage ();
		}

        #region INavigationPage impl
        public PresentationStyle PreferredPresentationStyle
        {
            get { return PresentationStyle.Navigation; }
        }
            
        // Since our NavigationManagerPage requires XView we need to pass in our content here explicitly.
        public View NavPageContent
        {
            get { return Container;}
        }

        public bool ShowsNavigationBar
        {
            get { return true; }
        }

        public NavigationManagerPage NavigationManagerPage { get; set; }




        // this api is used to move the container content so that it isn't hidden by the navigation bar
        public void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
        {
            double currentTopPadding = Container.Padding.Top;
            if (animate)
            {
                // If the padding already equals the bar height, no animation is created.
                if (currentTopPadding != barHeight)
                {
                    // The top padding is interpolated from its starting value to barHeight. For
                    // example, going from 0 to 64 gives 32 halfway through.
                    var anim = new Animation(time => {Container.Padding = new Thickness(Container.Padding.Left, (barHeight - currentTopPadding) * time + currentTopPadding, Container.Padding.Right, Container.Padding.Bottom);}, 0.0, 1.0, Easing.Linear, null);
                    anim.Commit(Container, "locations-padding", rate: (uint)1000, length: (uint)msecs, easing: Easing.SinInOut, finished: (d, b) =>
                        {

                        },
                        repeat: null);

                }
            }
            else
            {
                Container.Padding = new Thickness(Container.Padding.Left, barHeight, Container.Padding.Right, Container.Padding.Bottom);
            }
        }

        // If the page needs to perform any custom logic when first transitioned to (to load data for instance), do it here
        public void PageWillBeShown()
        {
        }

        // this api is used to inform the page (or this implementing class) that it was just shown (either by a push or tab change)
        public void PageWasShown()
        {
            // Navigation-manager shows go through the same path as a normal appearance: start
            // updates, and load once.
            OnAppearing();
        }

        // If the page needs to perform any custom logic when hidden, do it here
        public void PageWillBeHidden()
        {
        }

        // this api is used to inform the page (or this implementing class) that its no longer visible in the nav stack or tab
        // we should free memory here if possible.
        public void PageWasHidden()
        {
            OnDisappearing();
        }

        #endregion

        #region INavigationReceiverPage overrides

        // this will add the navigation element to the left of the navbar
        // if this returns null then nothing will be displayed on the left.
        public View LeftItem
        {
            get
            {
                if (_backButton == null)
                {
                    // The button is built once, from whatever NavigationManagerPage is set when
                    // this is first read.
                    _backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage(NavigationManagerPage);
                }
                return _backButton;
            }
        }

        // this will set the "title" of the page
        // if this returns null then nothing will be displayed in the center
        public View CenterItem
        {
            get
            {
                if (_titleLabel == null)
                {
                    // The label is built once, so later changes to Title are not shown.
                    _titleLabel = NavigationHelper.FormattedTitleForNavigationManagerPage(Title);
                }
                return _titleLabel;
            }
        }

        // this will add the navigation element to the right of the navbar
        // if this returns null then nothing will be displayed on the right.
        public View RightItem
        {
            get { return null; }
        }

        // this optional api lets you customize the color of the navigation bar per page. 
        public Color ? NavigationBarColor
        {
            get { return null; }
        }


        #endregion

        public bool PageRequiresAuth { get { return false; } }

        public void Navigate(PushNavigationAction navMessage)
        {
        }

    }
}
