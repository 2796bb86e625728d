using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms;

namespace ElteVan.Tests
{
	/// <summary>
	/// Builds App.Container once with small in-test platform services, as the Android head does.
	/// </summary>
	public static class TestApp
	{
		public static readonly MemoryStore Persist = new MemoryStore ();
		public static readonly MemoryStore CrossApp = new MemoryStore ();
		public static bool NetworkAvailable = true;
		public static readonly Push PushRegistration = new Push ();
		public static readonly List<string> Events = new List<string> ();

		static TestApp ()
		{
			Xamarin.Forms.Forms.Init ();
			App.InitializeDependencies (builder => {
				builder.RegisterInstance (Persist).As<IPersistService> ();
				builder.RegisterInstance (CrossApp).As<ICrossAppStorage> ();
				builder.RegisterType<Network> ().As<INetworkConnectionService> ();
				builder.RegisterType<Device> ().As<IDeviceInfo> ();
				builder.RegisterInstance (PushRegistration).As<IPushRegistration> ();
				builder.RegisterType<Platform> ().As<IAnalytics> ().As<ILocationService> ().As<IScreenSize> ().As<ITextMeasurement> ().As<IImageMeasurement> ().As<IDeviceAlert> ();
				builder.RegisterType<Droid.Services.Impl.AndroidGoogleSignOnOAuth> ().As<IGoogleSignOn> ().SingleInstance ();
			});
		}

		public static void Init ()
		{
		}

		public class MemoryStore : ICrossAppStorage
		{
			readonly Dictionary<string, object> _values = new Dictionary<string, object> ();

			public void SetValue<T> (string key, T value) { lock (_values) _values [key] = value; }
			public void SetValueForAllBusinesses<T> (string key, T value) => SetValue (key, value);

			public T GetValue<T> (string key, out bool valueForThisBusiness)
			{
				valueForThisBusiness = true;
				lock (_values)
					return _values.TryGetValue (key, out var v) && v is T t ? t : default (T);
			}
		}

		class Network : INetworkConnectionService
		{
			public bool IsNetworkAvailable () => NetworkAvailable;
		}

		public class Push : IPushRegistration
		{
			public int Registered, Unregistered;
			public void RegisterDevice () => Registered++;
			public void UnregisterDevice () => Unregistered++;
		}

		/// <summary>Whether the phone has a location fix (at Amsterdam Centraal).</summary>
		public static bool LocationOn;

		/// <summary>A phone with a 360 x 640 screen that records analytics events.</summary>
		class Platform : IAnalytics, ILocationService, IScreenSize, ITextMeasurement, IImageMeasurement, IDeviceAlert
		{
			public void RecordEvent (string category, string action, string label, double value = 0) { lock (Events) Events.Add (category + "/" + action); }
			public double GetLat () => LocationOn ? 52.3791 : 0;
			public double GetLon () => LocationOn ? 4.9003 : 0;
			public bool IsEnabled () => LocationOn;
			public void StartLocationUpdates () { }
			public void StopLocationUpdates () { }
			public bool SupportsBeacons () => false;
			public void StartMonitoringBeacons () { }
			public void StopMonitoringBeacons () { }
			public bool RangingBeacons => false;
			public bool StartRangingBeacon (Beacon beacon, Action<IEnumerable<Beacon>> detect = null) => false;
			public void StopRangingBeacon (Beacon beacon = null) { }
			public Size GetScaledScreenSize () => new Size (360, 640);
			public Size MeasureTextSize (string text, double width, double fontSize, string fontName = null) => new Size (Math.Min (width, (text ?? "").Length * fontSize * 0.6), fontSize * 1.2);
			public Size GetBackgroundPointImageSize () => new Size (40, 40);
			public Size GetImageSizeForResourceNamed (string resourceName) => new Size (12, 12);
			public void ShortVibrate () { }
		}

		class Device : IDeviceInfo
		{
			public DeviceType GetDeviceType () => DeviceType.Android;
			public string GetAdvertisingID () => "ad";
			public bool IsSystemVersionGreaterThanOrEqualTo (int major, int minor) => true;
			public string GetOSVersion () => "10";
			public string GetDeviceModel () => "test";
		}
	}

	/// <summary>
	/// Listens on the back end's address from AppStrings.json and answers each request with the
	/// next (delay, status, body) reply, counting the requests.
	/// </summary>
	public sealed class LoopbackServer : IDisposable
	{
		readonly HttpListener _listener = new HttpListener ();
		public int Requests;

		public LoopbackServer (params (int delayMs, int status, string body)[] replies)
		{
			_listener.Prefixes.Add (AppStrings.GetString ("BaseAddress"));
			_listener.Start ();
			Task.Run (async () => {
				for (var i = 0; ; i++) {
					HttpListenerContext context;
					try { context = await _listener.GetContextAsync (); } catch { return; }
					var reply = replies [Math.Min (i, replies.Length - 1)];
					Interlocked.Increment (ref Requests);
					_ = Task.Run (async () => {
						try {
							await Task.Delay (reply.delayMs);
							context.Response.StatusCode = reply.status;
							var bytes = System.Text.Encoding.UTF8.GetBytes (reply.body);
							await context.Response.OutputStream.WriteAsync (bytes, 0, bytes.Length);
							context.Response.Close ();
						} catch { }
					});
				}
			});
		}

		public void Dispose () => _listener.Close ();
	}
}
