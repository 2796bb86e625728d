/*
 * Models a beacon record exchanged as JSON, with wire names set by the JsonProperty attributes. A
 * beacon can be rebuilt from the colon-joined string that Identifier and ToString produce. Two
 * beacons count as equal when proximity id (ignoring case), Major and Minor match. GeoPoint text
 * is decoded lazily into a cached latitude and longitude pair that GeoLat, GeoLon and
 * GetMetersFromPoint read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
	public class Beacon
	{
		private int					_rssi;
		/// <summary>
		/// Null until GeoPointParts is first read; after that it is never reset.
		/// </summary>
		private double[]			_geoPointParts		= null;
		private string				_beaconName;

        /// <summary>
        /// This is the default constructor that just creates an empty Beacon.
        /// </summary>
        public Beacon()
        {
        }

        /// <summary>
        /// This constructor stores the identifier "as is" by parsing the string.
        /// </summary>
        /// <param name="identifier">An 6 segment string from a previous call to Identifier.</param>
        public Beacon(string identifier)
        {
            // Reads the six segments in Identifier order. Any other count leaves every property at
            // its default, including when a field itself holds a colon. A null argument throws on
            // Split, and a non-numeric Major or Minor segment makes Int32.Parse throw
            // FormatException. For example, "b:u:5:7:r:s" gives Major 5 and Minor 7.
            var parts = identifier.Split(new[] { ":" }, StringSplitOptions.None);
            if (parts.Length == 6)
            {
                this.BeaconId = parts[0];
                this.ProximityUuid = parts[1];
                this.Major = Int32.Parse(parts[2]);
                this.Minor = Int32.Parse(parts[3]);
                this.RetailerID = parts[4];
                this.RetailerStoreID = parts[5];
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
		
		[JsonProperty(PropertyName = "ID")]
		public string BeaconId { get; set; }

		[JsonProperty(PropertyName = "proximityGuid")]
		public string ProximityUuid { get; set; }

		[JsonProperty(PropertyName = "major")]
		public int Major { get; set; }

		[JsonProperty(PropertyName = "minor")]
		public int Minor { get; set; }

        [JsonProperty(PropertyName = "retailerStoreID")]
        public string RetailerStoreID { get; set; }

		[JsonProperty(PropertyName = "retailerID")]
		public string RetailerID { get; set; }

		[JsonProperty(PropertyName = "checkInID")]
		public string CheckinID { get; set; }

		[JsonProperty(PropertyName = "lastUpdated", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastUpdated { get; set; }

		[JsonProperty(PropertyName = "geoPoint")]
		public string GeoPoint { get; set; }

        [JsonProperty(PropertyName = "activityID", NullValueHandling = NullValueHandling.Ignore)]
        public string ActivityID { get; set; }
		
		[JsonIgnore]
		public int Rssi
		{
			get
			{
				return _rssi;
			}
			set
			{
				// Returning early on an equal value means PropertyChanged fires only on a real
				// change.
				if (value == _rssi)
					return;
				
				_rssi = value;
				
				if (PropertyChanged != null)
				{
					PropertyChanged (this, new PropertyChangedEventArgs ("Rssi"));
				}
			}
		}

		/// <summary>
		/// Always true, and it is still serialized because it has no JsonIgnore.
		/// </summary>
		public bool CanBeDeleted
		{
			get
			{
				return true;
			}
		}

        [JsonIgnore]
        public string Identifier
        {
            get
            {
                // Same order the string constructor reads back. Null fields become empty segments.
                return $"{BeaconId}:{ProximityUuid}:{Major}:{Minor}:{RetailerID}:{RetailerStoreID}";
            }
        }

        public override string ToString()
        {
            return Identifier;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Beacon;
            if (other == null)
            {
                return false;
            }

            // BeaconId, the retailer fields and location play no part, so records with different
            // IDs can be equal.
            return (string.Equals(ProximityUuid, other.ProximityUuid, StringComparison.OrdinalIgnoreCase) && Major == other.Major && Minor == other.Minor);
        }

        public override int GetHashCode()
        {
            // Built from the same three values as Equals, with the case-insensitive hash, so equal
            // beacons hash alike.
            return (ProximityUuid == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(ProximityUuid)) + Major + Minor;
        }

        public double GetMetersFromPoint(double lat, double lon)
        {
            var dLat = (GeoLat - lat);
            var dLon = (GeoLon - lon);
            // Treats the degree differences as a flat offset and converts them to radians. For
            // example, dLat 0.001 and dLon 0 give about 1.745e-5 rad, times 6,371,000 is roughly
            // 111 m.
            var distance = (Math.Sqrt(dLat * dLat + dLon * dLon) * Math.PI) / 180;

            //http://en.wikipedia.org/wiki/Earth_radius)
            //This is accurate at sea level, so a little off, but actually pretty close for computing distances.
            double R = 6371 * 1000; //convert to meters
            return distance * R;
        }

        #region Name display Name

        public string Name
		{
			get
			{
				return _beaconName;
			}
			set
			{
				// Ordinal comparison. Null equals null, so setting null on an unnamed beacon
				// raises nothing.
				if (string.Equals(_beaconName, value))
					return;

				_beaconName = value;

				if (PropertyChanged != null)
				{
					PropertyChanged (this, new PropertyChangedEventArgs ("Name"));
				}

			}
		}

		public List<Incentive> ActiveIncentives { get; set; }
		public Address Address { get; set; }
		[JsonIgnore]
		public bool Enabled { get; set; }

		#endregion

		#region Geopoint

		/// <summary>
		/// Decodes GeoPoint once: Base64 to bytes, each byte bitwise complemented, then read as
		/// UTF-8 and split on commas. Exactly two parts fill latitude and then longitude, and a
		/// part failing TryParse stays 0. An empty GeoPoint or any other part count gives 0,0.
		/// Invalid Base64 throws, and later reads then return the zeros already cached.
		/// </summary>
		[JsonIgnore]
		private double[] GeoPointParts
		{
			get
			{
				if (_geoPointParts == null)
				{
					_geoPointParts = new Double[2];
					if (!string.IsNullOrEmpty(GeoPoint))
					{
						var sources = Convert.FromBase64String(GeoPoint);
						for (var i = 0; i < sources.Length; i++)
						{
							sources[i] = (byte)~sources[i];
						}

						var coordinateParts = System.Text.Encoding.UTF8.GetString(sources, 0, sources.Length).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
						if (coordinateParts.Length == 2)
						{
							for (int i = 0; i < coordinateParts.Length; i++)
							{
								var value = 0d;
								double.TryParse(coordinateParts[i], out value);

								_geoPointParts[i] = value;
							}
						}
					}
				}
				return _geoPointParts;
			}
		}

		[JsonIgnore]
		public double GeoLat
		{
			get
			{
				return GeoPointParts[0];
			}
		}

		[JsonIgnore]
		public double GeoLon
		{
			get
			{
				return GeoPointParts[1];
			}
		}
		#endregion
    }
}
