using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ElteVan.BeaconManager;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Layouts
{
	/// <summary>
	/// The beacon manager's screen: a mode selector (beacons in range, or a search of all the
	/// business's beacons), the search bar, the beacon list and a sign-in overlay above them.
	/// </summary>
	public class BeaconListLayout : AbsoluteLayout
	{
		public BeaconListLayout ()
		{
			Selector.AddSegments (new List<Segment<BeaconListLayoutMode>>
			{
				new Segment<BeaconListLayoutMode> { Display = "IN RANGE", Value = BeaconListLayoutMode.InRange },
				new Segment<BeaconListLayoutMode> { Display = "SEARCH", Value = BeaconListLayoutMode.Search }
			});
			// The list takes the mode before the page hears of it, since the page then starts or
			// stops ranging into the list.
			Selector.ClickedHandler = (segment) =>
			{
				var mode = segment == null ? BeaconListLayoutMode.NotSet : segment.Value;
				BeaconSearchBar.IsVisible = mode == BeaconListLayoutMode.Search;
				List.Mode = mode;
				ClickHandler?.Invoke (mode);
			};

			var stack = new StackLayout { Spacing = 0, Children = { Selector, BeaconSearchBar, List } };
			Children.Add (stack, new Rectangle (0, 0, 1, 1), AbsoluteLayoutFlags.All);
			Children.Add (Overlay, new Rectangle (0, 0, 1, 1), AbsoluteLayoutFlags.All);

			// A beacon's location or message was saved: show the server's copy.
			MessagingCenter.Subscribe<object, Beacon> (this, Constants.BeaconChanged, (sender, beacon) => List.Refresh ());
		}

		public Action<BeaconListLayoutMode> ClickHandler { get; set; }

		public HorizontalRadioButton<BeaconListLayoutMode> Selector { get; } = new HorizontalRadioButton<BeaconListLayoutMode>
		{
			SelectedColor = AppStylesheet.ColorFromKey ("PrimaryAccentColor"),
			SelectedTextColor = AppStylesheet.ColorFromKey ("LightFontColor"),
			UnselectedColor = AppStylesheet.ColorFromKey ("DefaultBackgroundColor"),
			UnselectedTextColor = AppStylesheet.ColorFromKey ("DarkFontColor"),
			HeightRequest = AppStylesheet.ButtonHeight
		};

		public SearchBar BeaconSearchBar { get; } = new SearchBar { Placeholder = "Location name", IsVisible = false };

		public BeaconListView List { get; } = new BeaconListView ();

		public BeaconLoginOverlay Overlay { get; } = new BeaconLoginOverlay ();

		public bool ShowOverlay
		{
			get { return Overlay.IsVisible; }
			set { Overlay.IsVisible = value; }
		}
	}

	/// <summary>
	/// In range: the beacons ranged lately, each merged into the business's known beacon (name,
	/// address, activity) when there is one. Search: the business's beacons whose location name
	/// holds SearchString, a page at a time.
	/// </summary>
	public class BeaconListView : InfiniteListView<Beacon>
	{
		/// <summary>
		/// A ranged beacon not heard again for this long leaves the in-range list.
		/// </summary>
		public static TimeSpan RangeTimeout = TimeSpan.FromSeconds (10);

		BeaconListLayoutMode _mode;
		string _searchString;
		List<Beacon> _known;
		bool _loadingKnown;
		int _cleanUpTimer;
		readonly Dictionary<Beacon, DateTime> _lastRanged = new Dictionary<Beacon, DateTime> ();

		public BeaconListView ()
		{
			RowHeight = 60;
			ItemTemplate = new DataTemplate (() =>
			{
				var cell = new TextCell ();
				cell.SetBinding (TextCell.TextProperty, "Name");
				cell.SetBinding (TextCell.DetailProperty, "Identifier");
				return cell;
			});
		}

		public BeaconListLayoutMode Mode
		{
			get { return _mode; }
			set
			{
				_mode = value;
				Refresh ();
			}
		}

		public string SearchString
		{
			set
			{
				_searchString = value;
				if (Mode == BeaconListLayoutMode.Search)
				{
					ReloadListView ();
				}
			}
		}

		public void Clear ()
		{
			_known = null;
			_lastRanged.Clear ();
			ModelContent.Clear ();
		}

		/// <summary>
		/// Forgets the known beacons and loads the list again.
		/// </summary>
		public void Refresh ()
		{
			Clear ();
			ReloadListView ();
		}

		public void UpdateBeacon (Beacon ranged)
		{
			if (Mode != BeaconListLayoutMode.InRange)
			{
				return;
			}
			if (_known == null)
			{
				LoadKnownBeacons ();
			}
			var beacon = _known == null ? null : _known.FirstOrDefault (b => b.Equals (ranged));
			beacon = beacon ?? ranged;
			beacon.Rssi = ranged.Rssi;
			_lastRanged [beacon] = DateTime.UtcNow;

			var index = ModelContent.IndexOf (beacon);
			if (index < 0)
			{
				ModelContent.Add (beacon);
			}
			else if (!ReferenceEquals (ModelContent [index], beacon))
			{
				ModelContent [index] = beacon;
			}
		}

		public void StartCleanUpTimer ()
		{
			var timer = ++_cleanUpTimer;
			Device.StartTimer (TimeSpan.FromSeconds (1), () =>
			{
				if (timer != _cleanUpTimer)
				{
					return false;
				}
				foreach (var stale in _lastRanged.Where (p => DateTime.UtcNow - p.Value > RangeTimeout).Select (p => p.Key).ToList ())
				{
					_lastRanged.Remove (stale);
					ModelContent.Remove (stale);
				}
				return true;
			});
		}

		public void CancelCleanUpTimer ()
		{
			_cleanUpTimer++;
		}

		void LoadKnownBeacons ()
		{
			if (_loadingKnown)
			{
				return;
			}
			_loadingKnown = true;
			Search (null, 0, 0, (beacons) =>
			{
				_loadingKnown = false;
				_known = beacons;
			});
		}

		protected override void PageLoadHandler (int pageNum, Action<List<Beacon>, bool> onFinish)
		{
			if (Mode != BeaconListLayoutMode.Search)
			{
				onFinish (null, true);
				return;
			}
			Search (_searchString, pageNum, ItemsPerPage, (beacons) => onFinish (beacons, true));
		}

		/// <summary>
		/// Calls back on the main thread with the page of beacons, or null when there is no user or
		/// the search failed (sent as APIError or APIException).
		/// </summary>
		void Search (string name, int pageNum, int itemsPerPage, Action<List<Beacon>> onFinish)
		{
			var authService = App.Container.Resolve<IAuthService> ();
			if (string.IsNullOrEmpty (authService.UserID))
			{
				onFinish (null);
				return;
			}
			App.GetBusiness (authService.BusinessID, (business) =>
			{
				var search = new BeaconSearchDTO { NameSearch = name };
				App.Container.Resolve<IProgramAdminService> ().BeaconSearch (business.ID, business.Programs [0].ID, search, pageNum, itemsPerPage, (response) =>
				{
					Device.BeginInvokeOnMainThread (() =>
					{
						if (response.Code != DomainResponseCode.Success)
						{
							MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, response);
						}
						onFinish (response.Payload);
					});
				}, (exception) =>
				{
					Device.BeginInvokeOnMainThread (() =>
					{
						MessagingCenter.Send<object, Exception> (this, Constants.APIException, exception);
						onFinish (null);
					});
				});
			});
		}
	}

	/// <summary>
	/// Covers the list until a staff member has signed in.
	/// </summary>
	public class BeaconLoginOverlay : ContentView
	{
		readonly BadgedStateTextButton _button = new BadgedStateTextButton { Text = "SIGN IN" };

		public BeaconLoginOverlay ()
		{
			BackgroundColor = AppStylesheet.ColorFromKey ("DefaultBackgroundColor");
			IsVisible = false;
			_button.StandardBackgroundColor = AppStylesheet.ColorFromKey ("PrimaryAccentColor");
			_button.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor (_button.StandardBackgroundColor);
			Content = new StackLayout
			{
				Padding = new Thickness (20),
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					new Label { Text = "Sign in with a staff account to manage the beacons.", HorizontalTextAlignment = TextAlignment.Center, TextColor = AppStylesheet.ColorFromKey ("DarkFontColor") },
					_button
				}
			};
		}

		public BadgedStateButton GetButton ()
		{
			return _button;
		}
	}
}
