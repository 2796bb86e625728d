/*
 * Stacks a full-size map, a location button and a centred crosshair in one absolute layout, so the
 * point under the crosshair is the map centre that callers read back. Each child is built lazily
 * by its property on first access, which happens in the constructor. The children are added in the
 * order map, button, crosshair, so the later ones draw over the map. The Center setter moves the
 * map to a 1000 m radius region, and the getter returns the visible region's centre, so user
 * panning changes what it reports.
 */
using System;
using Autofac;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ElteVan.BeaconManager.Location
{
    public class AdjustableMap : AbsoluteLayout
    {
        public AdjustableMap()
        {
            Children.Add(Map);
            Children.Add(LocationButton);
            Children.Add(CrossHair);
        }

        #region Local Variables

        /// <summary>
        /// Last centre that was set or read; the getter returns it unchanged until the map reports
        /// a visible region.
        /// </summary>
        Position _center;
        Xamarin.Forms.Maps.Map _map;
        BadgedStateButton _locButton;
        Xamarin.Forms.Image _crossHair;

        #endregion Local Variables

        #region Public Properties

        /// <summary>
        /// The getter reads the centre of the visible region, so it follows any panning the user
        /// does; the stored field is overwritten on every read once the visible region is known.
        /// </summary>
        public Position Center
        {
            get
            {
                var region = Map.VisibleRegion;
                if (region != null)
                    _center = region.Center;
                return _center;
            }
            set
            {
                _center = value;

                var center = new Position(_center.Latitude, _center.Longitude);
                // Distance takes metres, so the map is zoomed to show about a kilometre in each
                // direction from the new centre.
                var range = MapSpan.FromCenterAndRadius(center, new Distance(1000));

                Map.MoveToRegion(range);
            }
        }

        #endregion

        #region Lazy Loading Properties

        protected Xamarin.Forms.Maps.Map Map
        {
            get
            {
                if (_map == null)
                {
                    _map = new Xamarin.Forms.Maps.Map();
                    // The map draws no marker for the user's own position; the button below
                    // recentres on it when tapped.
                    _map.IsShowingUser = false;
                }


                return _map;
            }
        }

        protected BadgedStateButton LocationButton
        {
            get
            {
                if (_locButton == null)
                {
                    _locButton = new BadgedStateButton();

                    // The badge of the badged button is hidden.
                    _locButton.GetBadge().IsVisible = false;

                    _locButton.ContentView = new Xamarin.Forms.Image { Source = ImageSource.FromFile("userlocate.png") };

                    _locButton.StandardBackgroundColor = AppStylesheet.ColorFromKey("PrimaryAccentColor");
                    _locButton.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor(_locButton.StandardBackgroundColor);

                    _locButton.HeightRequest = 40;
                    _locButton.WidthRequest = 40;

                    // Each tap resolves the location service from the app container, reads its
                    // latest latitude and longitude, and assigns them to Center, which moves the
                    // map through the setter.
                    _locButton.ClickedHandler = () =>
                    {
                        var locationService = App.Container.Resolve<ILocationService>();
                        var location = new Position(locationService.GetLat(), locationService.GetLon());
                        Center = location;
                    };
                }
                return _locButton;
            }
        }

        protected Xamarin.Forms.Image CrossHair
        {
            get
            {
                if (_crossHair == null)
                {
                    _crossHair = new Xamarin.Forms.Image { Source = ImageSource.FromFile("crosshair.png") };
                    _crossHair.IsEnabled = false;
                    _crossHair.WidthRequest = 100;
                    _crossHair.HeightRequest = 100;
                }
                return _crossHair;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The base layout runs first, then every child gets explicit bounds: the map fills the
        /// area, the 40 by 40 button sits 20 units in from a corner, and the 100 by 100 crosshair
        /// is centred. Example for a 320 by 250 area: the crosshair's origin is ((320-100)/2,
        /// (250-100)/2) = (110, 75).
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            double buttonPadding = 20f;

            SetLayoutBounds(Map, new Xamarin.Forms.Rectangle(0, 0, width, height));

            // On iOS the button goes bottom-right, e.g. (320-20-40, 250-20-40) = (260, 190) for a
            // 320 by 250 area; on Android it goes top-left at (20, 20).
            Device.OnPlatform(iOS: () =>
                {
                    SetLayoutBounds(LocationButton,
                        new Xamarin.Forms.Rectangle(width - buttonPadding - LocationButton.WidthRequest,
                                                    height - buttonPadding - LocationButton.HeightRequest,
                                                    LocationButton.WidthRequest,
                                                    LocationButton.HeightRequest));
                },
                Android: () =>
                {
                    SetLayoutBounds(LocationButton,
                        new Xamarin.Forms.Rectangle(buttonPadding,
                                                    buttonPadding,
                                                    LocationButton.WidthRequest,
                                                    LocationButton.HeightRequest));
                });
            SetLayoutBounds(CrossHair, new Xamarin.Forms.Rectangle((width - CrossHair.WidthRequest) / 2f, (height - CrossHair.HeightRequest) / 2f,
                CrossHair.WidthRequest, CrossHair.HeightRequest));

        }
        #endregion
    }
}
