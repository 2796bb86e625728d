// Stand-in for Xamarin.GooglePlayServices (Android.Gms.*): Play Services answer plainly. The API client connects at
// once; fused location hands the host's fixes (LocationManager.ReportFix) to the pending intents that asked for
// updates; GCM tokens are made per device and sender; topic subscriptions and analytics hits go nowhere.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object, IParcelable
	{
		public const int Success = 0;

		public ConnectionResult(int statusCode) { ErrorCode = statusCode; }

		public int ErrorCode { get; }
		/// <summary>
		/// Always false here, so StartResolutionForResult is never called for; in Play Services it
		/// is true when the result carries a pending intent that resolves the error.
		/// </summary>
		public bool HasResolution => false;

		public void StartResolutionForResult(Activity activity, int requestCode) { }
	}

	public static class GooglePlayServicesUtil
	{
		/// <summary>
		/// Answers Success on any device, where Play Services reports whether it is installed,
		/// enabled and recent enough.
		/// </summary>
		public static int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

		public static bool ShowErrorDialogFragment(int errorCode, Activity activity, int requestCode) => true;
	}
}

namespace Android.Gms.Common.Apis
{
	public class Api : Java.Lang.Object
	{
	}

	public abstract class GoogleApiClient : Java.Lang.Object
	{
		public abstract bool IsConnected { get; }
		public abstract bool IsConnecting { get; }
		public abstract void Connect();
		public abstract void Disconnect();

		public interface IConnectionCallbacks : IJavaObject
		{
			void OnConnected(Bundle connectionHint);
			void OnConnectionSuspended(int cause);
		}

		public interface IOnConnectionFailedListener : IJavaObject
		{
			void OnConnectionFailed(Android.Gms.Common.ConnectionResult result);
		}

		public class Builder : Java.Lang.Object
		{
			readonly Client client = new Client();

			public Builder(Context context) { }

			public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { client.Callbacks.Add(listener); return this; }
			public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;
			public Builder AddApi(Api api) => this;
			public GoogleApiClient Build() => client;
		}

		sealed class Client : GoogleApiClient
		{
			bool connected;
			internal readonly List<IConnectionCallbacks> Callbacks = new List<IConnectionCallbacks>();

			public override bool IsConnected => connected;
			public override bool IsConnecting => false;

			/// <summary>
			/// The callbacks run at once, inside Connect on the caller's thread, with a null hint,
			/// and IsConnecting is never true; Play Services connects asynchronously and calls
			/// OnConnected later.
			/// </summary>
			public override void Connect()
			{
				if (connected)
					return;
				connected = true;
				foreach (var c in Callbacks.ToList())
					c.OnConnected(null);
			}

			public override void Disconnect() => connected = false;
		}
	}
}

namespace Android.Gms.Location
{
	using Android.Gms.Common.Apis;

	public class LocationRequest : Java.Lang.Object
	{
		public const int PriorityBalancedPowerAccuracy = 102;

		/// <summary>
		/// The interval, fastest interval and priority are all dropped, so fixes arrive whenever
		/// the host reports them.
		/// </summary>
		public LocationRequest SetInterval(long millis) => this;
		public LocationRequest SetFastestInterval(long millis) => this;
		public LocationRequest SetPriority(int priority) => this;
	}

	public class LocationResult : Java.Lang.Object, IParcelable
	{
		const string ExtraKey = "com.google.android.gms.location.EXTRA_LOCATION_RESULT";

		LocationResult(IList<Android.Locations.Location> locations) { Locations = locations; }

		public IList<Android.Locations.Location> Locations { get; }
		public Android.Locations.Location LastLocation => Locations.LastOrDefault();

		public static LocationResult Create(IList<Android.Locations.Location> locations) => new LocationResult(locations);
		public static bool HasResult(Intent intent) => intent?.Extras?.GetParcelable(ExtraKey) is LocationResult;
		public static LocationResult ExtractResult(Intent intent) => intent?.Extras?.GetParcelable(ExtraKey) as LocationResult;

		internal Intent ToIntent() => new Intent().PutExtra(ExtraKey, this);
	}

	public interface IFusedLocationProviderApi : IJavaObject
	{
		Android.Locations.Location GetLastLocation(GoogleApiClient client);
		void RequestLocationUpdates(GoogleApiClient client, LocationRequest request, PendingIntent callbackIntent);
		void RemoveLocationUpdates(GoogleApiClient client, PendingIntent callbackIntent);
	}

	public static class LocationServices
	{
		public static Api API { get; } = new Api();
		public static IFusedLocationProviderApi FusedLocationApi { get; } = new FusedLocation();

		/// <summary>Each fix the host reports goes, as a LocationResult extra, to every pending intent registered for updates.</summary>
		sealed class FusedLocation : Java.Lang.Object, IFusedLocationProviderApi
		{
			readonly List<PendingIntent> requests = new List<PendingIntent>();

			public FusedLocation()
			{
				LocationManager.FixReported += fix =>
				{
					List<PendingIntent> targets;
					lock (requests)
						targets = requests.ToList();
					foreach (var p in targets)
						p.Send(LocationResult.Create(new[] { fix }).ToIntent());
				};
			}

			public Android.Locations.Location GetLastLocation(GoogleApiClient client) => LocationManager.LastFix;

			/// <summary>
			/// The client is not checked, so updates register even before Connect; Play Services
			/// throws when the client is not connected.
			/// </summary>
			public void RequestLocationUpdates(GoogleApiClient client, LocationRequest request, PendingIntent callbackIntent)
			{
				lock (requests)
				{
					requests.Remove(callbackIntent);
					requests.Add(callbackIntent);
				}
			}

			public void RemoveLocationUpdates(GoogleApiClient client, PendingIntent callbackIntent)
			{
				lock (requests)
					requests.RemoveAll(p => p.Equals(callbackIntent));
			}
		}
	}
}

namespace Android.Gms.Gcm
{
	/// <summary>Receives a GCM message: a service started with action com.google.android.c2dm.intent.RECEIVE,
	/// whose extras are the message data plus "from".</summary>
	public abstract class GcmListenerService : Service
	{
		public const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";

		public virtual void OnMessageReceived(string from, Bundle data) { }

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent.Action == ActionReceive)
			{
				var data = new Bundle();
				if (intent.Extras != null)
					data.PutAll(intent.Extras);
				data.Remove("from");
				OnMessageReceived(intent.GetStringExtra("from"), data);
			}
			return StartCommandResult.NotSticky;
		}
	}

	public static class GoogleCloudMessaging
	{
		public const string InstanceIdScope = "GCM";
	}

	/// <summary>Topic subscriptions: there is no GCM here, so they go nowhere.</summary>
	public class GcmPubSub : Java.Lang.Object
	{
		static readonly GcmPubSub instance = new GcmPubSub();

		public static GcmPubSub GetInstance(Context context) => instance;

		public void Subscribe(string registrationToken, string topic, Bundle extras)
		{
		}

		public void Unsubscribe(string registrationToken, string topic)
		{
		}
	}
}

namespace Android.Gms.Gcm.Iid
{
	/// <summary>The device's instance id: tokens are made from the device id and the sender, so they stay the same.</summary>
	public class InstanceID : Java.Lang.Object
	{
		static readonly InstanceID instance = new InstanceID();

		public static InstanceID GetInstance(Context context) => instance;

		/// <summary>
		/// Makes no network call and never fails: the token is the scope in lower case, the
		/// ANDROID_ID and the sender joined by hyphens, whereas Play Services fetches an opaque
		/// token and can throw IOException.
		/// </summary>
		public string GetToken(string authorizedEntity, string scope, Bundle extras)
			=> scope.ToLowerInvariant() + "-" + Android.Provider.Settings.Secure.GetString(null, Android.Provider.Settings.Secure.AndroidId) + "-" + authorizedEntity;
	}

	/// <summary>Told when tokens must be refreshed: a service started with action com.google.android.gms.iid.InstanceID.</summary>
	public abstract class InstanceIDListenerService : Service
	{
		public virtual void OnTokenRefresh() { }

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent.Action == "com.google.android.gms.iid.InstanceID")
				OnTokenRefresh();
			return StartCommandResult.NotSticky;
		}
	}
}

namespace Android.Gms.Ads.Identifier
{
	public static class AdvertisingIdClient
	{
		/// <summary>
		/// Runs on any thread and derives a fixed id by zero-padding ANDROID_ID to 32 characters
		/// and parsing it as a Guid; Play Services throws on the main thread and returns the user's
		/// resettable advertising id.
		/// </summary>
		public static Info GetAdvertisingIdInfo(Context context)
		{
			var id = Android.Provider.Settings.Secure.GetString(null, Android.Provider.Settings.Secure.AndroidId);
			return new Info(new Guid(id.PadRight(32, '0')).ToString(), false);
		}

		public class Info : Java.Lang.Object
		{
			public Info(string id, bool limitAdTrackingEnabled)
			{
				Id = id;
				IsLimitAdTrackingEnabled = limitAdTrackingEnabled;
			}

			public string Id { get; }
			public bool IsLimitAdTrackingEnabled { get; }
		}
	}
}

namespace Android.Gms.Analytics
{
	public class Logger : Java.Lang.Object
	{
		public int LogLevel { get; set; }
	}

	public class GoogleAnalytics : Java.Lang.Object
	{
		static readonly GoogleAnalytics instance = new GoogleAnalytics();

		public static GoogleAnalytics GetInstance(Context context) => instance;

		public Logger Logger { get; } = new Logger();
		public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds) { }

		public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
	}

	/// <summary>The hits sent go nowhere.</summary>
	public class Tracker : Java.Lang.Object
	{
		public Tracker(string trackingId) { }

		public void EnableExceptionReporting(bool enable) { }

		public void Send(IDictionary<string, string> parameters)
		{
		}
	}
}

namespace Android.Gms.Analytics.HitBuilders
{
	public class EventBuilder : Java.Lang.Object
	{
		readonly Dictionary<string, string> hit = new Dictionary<string, string> { ["&t"] = "event" };

		public EventBuilder SetCategory(string category) { hit["&ec"] = category; return this; }
		public EventBuilder SetAction(string action) { hit["&ea"] = action; return this; }
		public EventBuilder SetLabel(string label) { hit["&el"] = label; return this; }
		public EventBuilder SetValue(long value) { hit["&ev"] = value.ToString(); return this; }
		public IDictionary<string, string> Build() => new Dictionary<string, string>(hit);
	}
}
