using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Services.Contracts;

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

		static TestApp ()
		{
			Xamarin.Forms.Forms.Init ();
			App.InitializeDependencies (builder => {
				builder.RegisterInstance (Persist).As<IPersistService> ();
				builder.RegisterInstance (CrossApp).As<ICrossAppStorage> ();
				builder.RegisterType<Network> ().As<INetworkConnectionService> ();
				builder.RegisterType<Device> ().As<IDeviceInfo> ();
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
