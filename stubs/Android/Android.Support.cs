// Stand-in for the Android Support libraries (Xamarin.Android.Support.v4, .CustomTabs): permission checks ask the
// context (which grants them), a permission request is answered at once through the activity's
// OnRequestPermissionsResult, NotificationCompat builds a Notification, a custom tab starts an ACTION_VIEW intent.
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.App
{
	public static class ActivityCompat
	{
		/// <summary>
		/// Answers at once through the activity, without showing anything; Android instead shows
		/// the user a dialog and delivers the result later.
		/// </summary>
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
			=> activity.DeliverPermissionsResult(requestCode, permissions);

		/// <summary>
		/// Always false here; on Android it is true after the user has denied the permission
		/// without choosing not to be asked again.
		/// </summary>
		public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
	}

	public static class NotificationCompat
	{
		public abstract class Style : Java.Lang.Object
		{
			internal abstract void Apply(Notification notification);
		}

		public class BigTextStyle : Style
		{
			string text;

			public BigTextStyle BigText(string cs) { text = cs; return this; }

			internal override void Apply(Notification notification) => notification.BigText = text;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification();
			Style style;

			public Builder(Context context) { }

			public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }
			public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
			public Builder SetContentText(string text) { notification.ContentText = text; return this; }
			public Builder SetDefaults(int defaults) { notification.Defaults = defaults; return this; }
			public Builder SetStyle(Style style) { this.style = style; return this; }
			public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

			public Notification Build()
			{
				style?.Apply(notification);
				return notification;
			}
		}
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
	}
}

namespace Android.Support.CustomTabs
{
	public class CustomTabsIntent : Java.Lang.Object
	{
		CustomTabsIntent() { }

		public Intent Intent { get; } = new Intent(Intent.ActionView);

		public void LaunchUrl(Context context, Android.Net.Uri url)
		{
			Intent.SetData(url);
			context.StartActivity(Intent);
		}

		public class Builder : Java.Lang.Object
		{
			public CustomTabsIntent Build() => new CustomTabsIntent();
		}
	}
}
