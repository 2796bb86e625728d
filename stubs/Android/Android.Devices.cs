// Stand-in for Mono.Android's device services: Android.Locations, Android.Bluetooth(.LE), Android.Net,
// Android.Provider, Android.Preferences, Android.Accounts and Manifest. The devices answer plainly and a host
// drives them: LocationManager.ReportFix sets the location, BluetoothLeScanner.ReportScanResult delivers an
// advertisement to the scans.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.Locations
{
	public class Location : Java.Lang.Object
	{
		public Location(string provider) { Provider = provider; }

		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public long Time { get; set; }
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string NetworkProvider = "network";

		internal static readonly LocationManager Instance = new LocationManager();

		/// <summary>The last fix the host reported, or null.</summary>
		public static Location LastFix { get; private set; }

		/// <summary>Raised on each fix the host reports.</summary>
		public static event Action<Location> FixReported;

		/// <summary>Host entry: the device gets a location fix.</summary>
		public static void ReportFix(double latitude, double longitude)
		{
			var fix = new Location(NetworkProvider) { Latitude = latitude, Longitude = longitude, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
			LastFix = fix;
			FixReported?.Invoke(fix);
		}

		/// <summary>
		/// Only the network provider counts as enabled in this stub, so a check for the GPS
		/// provider is false. On Android this depends on the device's location settings.
		/// </summary>
		public bool IsProviderEnabled(string provider) => provider == NetworkProvider;
	}
}

namespace Android.Bluetooth
{
	public class BluetoothDevice : Java.Lang.Object
	{
		public BluetoothDevice(string address) { Address = address; }

		public string Address { get; }
	}

	/// <summary>The Bluetooth radio, always on.</summary>
	public sealed class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";
		public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";

		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

		public bool IsEnabled => true;

		public LE.BluetoothLeScanner BluetoothLeScanner => LE.BluetoothLeScanner.Instance;

		[Register("android/bluetooth/BluetoothAdapter$LeScanCallback", "", "")]
		public interface ILeScanCallback : IJavaObject
		{
			void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
		}
	}
}

namespace Android.Bluetooth.LE
{
	public enum ScanCallbackType
	{
		AllMatches = 1,
	}

	public abstract class ScanCallback : Java.Lang.Object
	{
		public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result) { }
	}

	public class ScanRecord : Java.Lang.Object
	{
		readonly byte[] bytes;

		public ScanRecord(byte[] bytes) { this.bytes = bytes; }

		public byte[] GetBytes() => bytes;
	}

	public class ScanResult : Java.Lang.Object
	{
		public ScanResult(BluetoothDevice device, ScanRecord scanRecord, int rssi)
		{
			Device = device;
			ScanRecord = scanRecord;
			Rssi = rssi;
		}

		public BluetoothDevice Device { get; }
		public ScanRecord ScanRecord { get; }
		public int Rssi { get; }
	}

	/// <summary>The LE scanner: ReportScanResult (the host's hand on the radio) reaches every scan running.</summary>
	public sealed class BluetoothLeScanner : Java.Lang.Object
	{
		internal static readonly BluetoothLeScanner Instance = new BluetoothLeScanner();
		readonly List<ScanCallback> scans = new List<ScanCallback>();

		/// <summary>
		/// Starting the same callback twice is silently ignored here. Android reports it through
		/// OnScanFailed as already started.
		/// </summary>
		public void StartScan(ScanCallback callback) { lock (scans) if (!scans.Contains(callback)) scans.Add(callback); }

		public void StopScan(ScanCallback callback) { lock (scans) scans.Remove(callback); }

		/// <summary>Host entry: a device with this address advertises scanRecord, heard at rssi dBm.</summary>
		public static void ReportScanResult(string address, int rssi, byte[] scanRecord)
		{
			List<ScanCallback> targets;
			lock (Instance.scans)
				targets = Instance.scans.ToList();
			var result = new ScanResult(new BluetoothDevice(address), new ScanRecord(scanRecord), rssi);
			foreach (var scan in targets)
				scan.OnScanResult(ScanCallbackType.AllMatches, result);
		}
	}
}

namespace Android.Net
{
	/// <summary>A URI as Android parses it: any scheme, with its query parameters.</summary>
	public class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text) { this.text = text; }

		public static Uri Parse(string uriString) => new Uri(uriString);

		public string Scheme => text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null;

		/// <summary>The path: after the scheme and any //authority, up to the query or fragment.</summary>
		public string Path
		{
			get
			{
				// For an opaque URI such as "mailto:a@b", this gives the part after the scheme
				// ("a@b"), whereas Android's Path is null.
				var rest = Scheme == null ? text : text.Substring(Scheme.Length + 1);
				if (rest.StartsWith("//"))
					rest = rest.IndexOfAny(new[] { '/', '?', '#' }, 2) is int i && i >= 0 ? rest.Substring(i) : "";
				var end = rest.IndexOfAny(new[] { '?', '#' });
				return end < 0 ? rest : rest.Substring(0, end);
			}
		}

		string Query
		{
			get
			{
				var q = text.IndexOf('?');
				if (q < 0)
					return null;
				var end = text.IndexOf('#', q);
				return end < 0 ? text.Substring(q + 1) : text.Substring(q + 1, end - q - 1);
			}
		}

		IEnumerable<KeyValuePair<string, string>> Parameters => (Query ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split(new[] { '=' }, 2))
			.Select(p => new KeyValuePair<string, string>(Decode(p[0]), p.Length > 1 ? Decode(p[1]) : ""));

		static string Decode(string s) => System.Uri.UnescapeDataString(s.Replace('+', ' '));

		public ICollection<string> QueryParameterNames => Parameters.Select(p => p.Key).Distinct().ToList();

		/// <summary>
		/// Works on opaque URIs too. On Android, GetQueryParameter and QueryParameterNames throw
		/// UnsupportedOperationException for any URI that is not hierarchical.
		/// </summary>
		public string GetQueryParameter(string key) => Parameters.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault();

		public override string ToString() => text;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => true;
	}

	/// <summary>The network is always there.</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		internal static readonly ConnectivityManager Instance = new ConnectivityManager();

		public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			/// <summary>ANDROID_ID is made once per device (data folder) and kept.</summary>
			public static string GetString(ContentResolver resolver, string name)
			{
				if (name != AndroidId)
					return null;
				var path = Path.Combine(Context.DataDirectory, "android_id");
				lock (typeof(Secure))
				{
					if (!File.Exists(path))
					{
						Directory.CreateDirectory(Context.DataDirectory);
						File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
					}
					return File.ReadAllText(path);
				}
			}
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context)
			=> context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
	}
}

namespace Android.Accounts
{
	public class AccountManager : Java.Lang.Object
	{
	}
}
