/*
 * Models beacons, their identifiers and the regions that select them, along with the range and
 * consumer callback interfaces and a no-BLE exception. A Beacon holds an ordered Identifier list,
 * and Id1 to Id3 read its first three entries or null. Region.MatchesBeacon compares its three
 * identifiers against those positions, treating null as a wildcard. Identifier.Equals compares raw
 * bytes, so identifiers built from a string and from scan bytes match when their bytes agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {

	/// <summary>
	/// A beacon seen by the scanner: its identifiers in layout order, its signal strength and its
	/// calibrated power. Kept in managed fields; the Java peer is never made.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/Beacon", DoNotGenerateAcw=true)]
	public partial class Beacon : global::Java.Lang.Object {

		/// <summary>
		/// Wraps an existing Java reference. The transfer argument says how ownership of that
		/// handle is taken.
		/// </summary>
		protected Beacon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public Beacon ()
		{
		}

		public Beacon (Identifier id1, Identifier id2, Identifier id3, int rssi)
		{
			// Null identifiers are skipped rather than kept as gaps. For example, id1 and id3 with
			// a null id2 puts id3 at index 1, where Id2 then reads it.
			Identifiers.AddRange (new[] { id1, id2, id3 }.Where (id => id != null));
			Rssi = rssi;
		}

		/// <summary>
		/// The list is never replaced. BeaconParser.FromScanData clears it and refills it in place.
		/// </summary>
		public List<Identifier> Identifiers { get; } = new List<Identifier> ();
		/// <summary>
		/// ElementAtOrDefault gives null instead of throwing when the beacon has fewer identifiers.
		/// </summary>
		public Identifier Id1 => Identifiers.ElementAtOrDefault (0);
		public Identifier Id2 => Identifiers.ElementAtOrDefault (1);
		public Identifier Id3 => Identifiers.ElementAtOrDefault (2);
		public int Rssi { get; set; }
		public int TxPower { get; set; }
		public string BluetoothAddress { get; set; }

		public override string ToString () => string.Join (" ", Identifiers.Select ((id, i) => "id" + (i + 1) + ": " + id));
	}

	/// <summary>
	/// One beacon identifier as its bytes (big endian). Parse reads a UUID, 0x-prefixed hex or a
	/// decimal number; ToString writes a 16-byte value as a UUID, a value of up to 2 bytes as a
	/// decimal number, anything else as 0x hex.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/Identifier", DoNotGenerateAcw=true)]
	public partial class Identifier : global::Java.Lang.Object {
		readonly byte[] value;

		public Identifier (byte[] value)
		{
			// The array is copied, so later writes to the caller's array cannot change equality or
			// the hash code.
			this.value = (byte[]) value.Clone ();
		}

		public static Identifier Parse (string stringValue)
		{
			if (stringValue == null)
				throw new ArgumentNullException (nameof (stringValue));
			var s = stringValue.Trim ();
			// A 36-character string with exactly four dashes is read as a UUID. Any other string
			// without 0x goes to the decimal path below.
			if (s.StartsWith ("0x", StringComparison.OrdinalIgnoreCase) || (s.Length == 36 && s.Count (c => c == '-') == 4)) {
				var hex = s.StartsWith ("0x", StringComparison.OrdinalIgnoreCase) ? s.Substring (2) : s.Replace ("-", "");
				// An odd digit count gets a leading zero, so 0xabc becomes the bytes 0a bc.
				// Convert.ToByte then throws FormatException on any non-hex digit.
				if (hex.Length % 2 == 1)
					hex = "0" + hex;
				return new Identifier (Enumerable.Range (0, hex.Length / 2).Select (i => Convert.ToByte (hex.Substring (i * 2, 2), 16)).ToArray ());
			}
			int number;
			// Decimal input must fit 0 to 65535, so "70000" or "-1" fall through to the
			// ArgumentException.
			if (int.TryParse (s, out number) && number >= 0 && number <= 65535)
				return FromInt (number);
			throw new ArgumentException ("Unable to parse identifier: " + stringValue);
		}

		public static Identifier FromInt (int intValue)
		{
			if (intValue < 0 || intValue > 65535)
				throw new ArgumentException ("Identifiers can only be constructed from integers between 0 and 65535 (inclusive).");
			// The result is always two bytes, big endian: 258 becomes 01 02.
			return new Identifier (new[] { (byte) (intValue >> 8), (byte) intValue });
		}

		public int ToInt ()
		{
			if (value.Length > 2)
				throw new InvalidOperationException ("Only supported for Identifiers with max byte length of 2");
			// Folds the bytes big endian. For example, 01 02 gives (1 << 8) | 2 = 258, and an
			// empty array gives 0.
			return value.Aggregate (0, (n, b) => (n << 8) | b);
		}

		public byte[] ToByteArray () => (byte[]) value.Clone ();

		public override string ToString ()
		{
			if (value.Length == 16) {
				var hex = string.Concat (value.Select (b => b.ToString ("x2")));
				return hex.Substring (0, 8) + "-" + hex.Substring (8, 4) + "-" + hex.Substring (12, 4) + "-" + hex.Substring (16, 4) + "-" + hex.Substring (20);
			}
			// This check must come after the 16-byte case and before the hex case, since ToInt
			// throws above 2 bytes. Lengths 3 to 15, and above 16, print as hex.
			if (value.Length <= 2)
				return ToInt ().ToString ();
			return "0x" + string.Concat (value.Select (b => b.ToString ("x2")));
		}

		/// <summary>
		/// Lengths must match too, so FromInt(5), which is 00 05, is not equal to a one-byte
		/// identifier holding 05.
		/// </summary>
		public override bool Equals (object obj) => obj is Identifier other && other.value.SequenceEqual (value);

		/// <summary>
		/// Equal byte sequences fold to the same hash, which keeps this consistent with Equals.
		/// </summary>
		public override int GetHashCode () => value.Aggregate (17, (h, b) => h * 31 + b);
	}

	/// <summary>
	/// A set of beacons: those whose identifiers equal the ones given here (a null identifier
	/// matches any value). Two regions are the same when their unique ids are.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/Region", DoNotGenerateAcw=true)]
	public partial class Region : global::Java.Lang.Object {

		public Region (string uniqueId, Identifier id1, Identifier id2, Identifier id3)
		{
			UniqueId = uniqueId;
			Id1 = id1;
			Id2 = id2;
			Id3 = id3;
		}

		public string UniqueId { get; }
		public Identifier Id1 { get; }
		public Identifier Id2 { get; }
		public Identifier Id3 { get; }

		public bool MatchesBeacon (Beacon beacon)
		{
			// A set identifier must equal the beacon's identifier at the same position. A beacon
			// with fewer identifiers yields null there, which never matches.
			return (Id1 == null || Id1.Equals (beacon.Id1))
				&& (Id2 == null || Id2.Equals (beacon.Id2))
				&& (Id3 == null || Id3.Equals (beacon.Id3));
		}

		/// <summary>
		/// Only UniqueId counts. This is why BeaconManager's Remove before Add replaces a region
		/// that has the same UniqueId but other identifiers.
		/// </summary>
		public override bool Equals (object obj) => obj is Region other && other.UniqueId == UniqueId;

		public override int GetHashCode () => UniqueId?.GetHashCode () ?? 0;

		/// <summary>
		/// UniqueId is not printed, and a null identifier prints as empty text.
		/// </summary>
		public override string ToString () => "id1: " + Id1 + " id2: " + Id2 + " id3: " + Id3;
	}

	[Register ("org/altbeacon/beacon/RangeNotifier", "", "")]
	public partial interface IRangeNotifier : IJavaObject {
		/// <summary>
		/// BeaconManager calls this with a one-beacon list for each matching ranged region, and
		/// only while at least one consumer is bound.
		/// </summary>
		void DidRangeBeaconsInRegion (ICollection<Beacon> beacons, Region region);
	}

	[Register ("org/altbeacon/beacon/BeaconConsumer", "", "")]
	public partial interface IBeaconConsumer : IJavaObject {
		global::Android.Content.Context ApplicationContext { get; }
		/// <summary>
		/// BeaconManager.Bind calls this after updating scanning, and only for a consumer not
		/// already bound.
		/// </summary>
		void OnBeaconServiceConnect ();
		bool BindService (global::Android.Content.Intent intent, global::Android.Content.IServiceConnection connection, [GeneratedEnum] global::Android.Content.Bind mode);
		void UnbindService (global::Android.Content.IServiceConnection connection);
	}

	[global::Android.Runtime.Register ("org/altbeacon/beacon/BleNotAvailableException", DoNotGenerateAcw=true)]
	public partial class BleNotAvailableException : global::Java.Lang.RuntimeException {

		public BleNotAvailableException (string message) : base (message)
		{
		}
	}
}
