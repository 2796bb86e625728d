// Stand-ins for the other droid-side packages: Gcm.Client, WindowsAzure.Messaging, SessionM (droid),
// Xamarin.Forms.Maps (droid init) and ZXing.Net.Mobile (droid init). They keep what they are given, for a host to read.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Gcm.Client
{
	/// <summary>Registration with GCM through Gcm.Client: the senders asked for are kept.</summary>
	public static class GcmClient
	{
		public static List<string> RegisteredSenders { get; } = new List<string>();

		public static void CheckDevice(Context context) { }

		public static void CheckManifest(Context context) { }

		public static void Register(Context context, params string[] senderIds)
		{
			lock (RegisteredSenders)
				RegisteredSenders.AddRange(senderIds.Except(RegisteredSenders).ToList());
		}
	}
}

namespace WindowsAzure.Messaging
{
	public class Registration : Java.Lang.Object
	{
		public Registration(string pnsHandle, string[] tags)
		{
			PNSHandle = pnsHandle;
			Tags = tags;
		}

		public string PNSHandle { get; }
		public string[] Tags { get; }
	}

	/// <summary>A notification hub: the registrations made are kept per hub path for a host to read.</summary>
	public class NotificationHub : Java.Lang.Object
	{
		readonly string hubPath;

		public NotificationHub(string notificationHubPath, string connectionString, Context context)
		{
			hubPath = notificationHubPath;
		}

		public static Dictionary<string, List<Registration>> Registrations { get; } = new Dictionary<string, List<Registration>>();

		public Registration Register(string pnsHandle, params string[] tags)
		{
			var registration = new Registration(pnsHandle, tags);
			lock (Registrations)
			{
				if (!Registrations.TryGetValue(hubPath ?? "", out var list))
					Registrations[hubPath ?? ""] = list = new List<Registration>();
				list.RemoveAll(r => r.PNSHandle == pnsHandle);
				list.Add(registration);
			}
			return registration;
		}

		public void UnregisterAll(string pnsHandle)
		{
			lock (Registrations)
				if (Registrations.TryGetValue(hubPath ?? "", out var list))
					list.RemoveAll(r => r.PNSHandle == pnsHandle);
		}
	}
}

namespace Com.Sessionm.Api
{
	public class SessionM : Java.Lang.Object
	{
		public static SessionM Instance { get; } = new SessionM();

		public bool IsInitialized { get; private set; }

		public void Init(Application application) => IsInitialized = true;
	}

	public class UserManager : Java.Lang.Object
	{
		public static UserManager Instance { get; } = new UserManager();

		public WebProfileManager WebProfileManager { get; } = new WebProfileManager();
	}

	public class WebProfileManager : Java.Lang.Object
	{
		public void UpdateUserProfile(Activity activity) { }
	}
}

namespace Com.Sessionm.Api.Identity
{
	public class IdentityManager : Java.Lang.Object
	{
		public static IdentityManager Instance { get; } = new IdentityManager();

		public void StartWebAuthorization(Activity activity, WebAuthResponseType responseType) { }

		public enum WebAuthResponseType
		{
			AuthCode = 0,
		}
	}
}

namespace Xamarin
{
	public static class FormsMaps
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
	}
}

namespace ZXing.Net.Mobile.Forms.Android
{
	public static class Platform
	{
		public static void Init() { }
	}

	public static class PermissionsHandler
	{
		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
	}
}
