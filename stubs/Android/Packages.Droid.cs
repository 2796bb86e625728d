// Stand-ins for the other droid-side packages: Gcm.Client, WindowsAzure.Messaging, SessionM (droid),
// Xamarin.Forms.Maps (droid init) and ZXing.Net.Mobile (droid init). There is no push or SessionM service here, so
// what they are given goes nowhere.
using Android.App;
using Android.Content;
using Android.OS;

namespace Gcm.Client
{
	public static class GcmClient
	{
		/// <summary>
		/// Passes on any device, and CheckManifest on any manifest; Gcm.Client throws when the
		/// device lacks GCM support or the manifest lacks the permissions it needs.
		/// </summary>
		public static void CheckDevice(Context context) { }

		public static void CheckManifest(Context context) { }

		public static void Register(Context context, params string[] senderIds)
		{
		}
	}
}

namespace WindowsAzure.Messaging
{
	public class Registration : Java.Lang.Object
	{
	}

	public class NotificationHub : Java.Lang.Object
	{
		public NotificationHub(string notificationHubPath, string connectionString, Context context)
		{
		}

		public Registration Register(string pnsHandle, params string[] tags) => new Registration();

		public void UnregisterAll(string pnsHandle)
		{
		}
	}
}

namespace Com.Sessionm.Api
{
	public class SessionM : Java.Lang.Object
	{
		public static SessionM Instance { get; } = new SessionM();

		public void Init(Application application) { }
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
		public static void Init(Activity activity, Bundle bundle) { }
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
