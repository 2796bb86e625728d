/*
 * Map showing one address: setting Address centres a 1000 m region on its coordinates and adds a
 * pin labelled with the name, else the first line, else an empty string. GetDirections builds a
 * platform-specific maps URI from the same coordinates and label and hands it to the OS.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

using Autofac;

using ElteVan.GUI.Services.Contracts;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.Services.Implementations.V2.Response;

namespace ElteVan.GUI.Views
{
	public class AddressMap : Map
	{
		private Address _address;

		public AddressMap()
		{
		}

		public Address Address
		{
			get { return this._address; }
			set
			{
				this._address = value;
				// A null address is stored, but the region and pins already on the map stay as
				// they are.
				if (this._address == null)
				{
					return;
				}
				Position p = new Position(this._address.Latitude, this._address.Longitude);
				MapSpan span = MapSpan.FromCenterAndRadius(p, new Distance(1000));
				this.IsShowingUser = false;
				this.MoveToRegion(span);
				this.Pins.Add(new Pin()
				{
					Type = PinType.Place,
					Position = p,
					Label = string.IsNullOrEmpty(_address.Name) ? string.IsNullOrEmpty(_address.Line1) ? string.Empty : _address.Line1 : _address.Name
				});
			}
		}

		public void GetDirections()
		{
			if (this.Address == null)
			{
				return;
			}
			string name = string.IsNullOrEmpty(_address.Name) ? string.IsNullOrEmpty(_address.Line1) ? string.Empty : _address.Line1 : _address.Name;;
			// A raw "&" would begin a new query parameter in the URI, so "Main St & 5th" becomes
			// "Main St and 5th".
			name = name.Replace("&", "and");
			string loc = string.Format("{0},{1}", Address.Latitude, Address.Longitude);
			string request = null;

			// The first action runs on iOS and the second on Android. On iOS 9 or later the name
			// is searched with spaces as "+", centred on ll with a 0.05 span; older iOS gets the
			// coordinates only.
			Device.OnPlatform(() => {
				var version = App.Container.Resolve<IVersion>();
				if (version.IsSystemVersionGreaterThanOrEqualTo(9, 0))
					request = string.Format("http://maps.apple.com/maps?q={0}&ll={1}&spn=0.05,0.05", name.Replace(' ', '+'), loc);
				else
					request = string.Format("http://maps.apple.com/maps?q={0}", loc);
			}, () => {
				// Android geo URI: the query is "lat,lng(label)", so the label is shown at those
				// coordinates.
				request = string.Format("geo:0,0?q={0}({1})", loc, name);
			});

			Device.OpenUri(new System.Uri(request));
		}
	}
}
