// Stand-in for the Xamarin.Forms.Maps package (not served here): the map types the app calls, with no map
// drawn. MoveToRegion sets VisibleRegion, as a renderer would once the map has moved.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
	public struct Position
	{
		public Position(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; }
		public double Longitude { get; }
	}

	public struct Distance
	{
		public Distance(double meters)
		{
		}
	}

	public sealed class MapSpan
	{
		MapSpan(Position center, Distance radius)
		{
			Center = center;
			Radius = radius;
		}

		public Position Center { get; }
		public Distance Radius { get; }

		public static MapSpan FromCenterAndRadius(Position center, Distance radius)
		{
			return new MapSpan(center, radius);
		}
	}

	public enum PinType
	{
		Generic,
		Place
	}

	public class Pin
	{
		public PinType Type { get; set; }
		public Position Position { get; set; }
		public string Label { get; set; }
	}

	public class Map : View
	{
		public bool IsShowingUser { get; set; }

		public MapSpan VisibleRegion { get; private set; }

		public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

		public void MoveToRegion(MapSpan region)
		{
			VisibleRegion = region;
			OnPropertyChanged(nameof(VisibleRegion));
		}
	}
}
