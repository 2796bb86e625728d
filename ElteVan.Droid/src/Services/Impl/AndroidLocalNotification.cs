/*
 * Shows a local Android notification with a title and message that opens MainActivity when tapped,
 * carrying any PushAction as JSON in the intent extras under Constants.PushAction. Context prefers
 * the current MainActivity and otherwise falls back to the one assigned through IRequiresContext.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Util;

using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain;

using Newtonsoft.Json;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidLocalNotification : ILocalNotification, IRequiresContext
	{
		public Context _context;
		public Context Context { 
			get {

				if (MainActivity.GetActivity () != null)
					return MainActivity.GetActivity ();
				else
					return _context;

			}
			set {
				_context = value;
			}
		}

		public AndroidLocalNotification ()
		{ }

		public void PresentNotification(string title, string message, PushAction pushAction = null)
		{
			var builder = new NotificationCompat.Builder (Context)
				.SetSmallIcon (2130837728)
				.SetContentTitle (title)
				.SetContentText (message)
				.SetDefaults((int)NotificationDefaults.Sound|(int)NotificationDefaults.Lights);

			// On API level 19 and up, the big text style is also set, so the full message can be
			// shown when the notification is expanded.
			if ((int)Android.OS.Build.VERSION.SdkInt >= 19) {
				NotificationCompat.BigTextStyle style = new NotificationCompat.BigTextStyle ();
				style.BigText (message);
				builder.SetStyle (style);
			}

			var newIntent = new Intent (Context, typeof(MainActivity));
			// SingleTop reuses a MainActivity already on top of the stack rather than starting
			// another.
			newIntent.AddFlags (ActivityFlags.SingleTop);

			if (pushAction != null) {
				var jsonData = JsonConvert.SerializeObject (pushAction);
				newIntent.PutExtra (Constants.PushAction, jsonData);
			}

			// A random request code keeps each pending intent distinct, so UpdateCurrent does not
			// overwrite an earlier notification's extras.
			var pending = PendingIntent.GetActivity (Context, new System.Random().Next(), newIntent, PendingIntentFlags.UpdateCurrent);
			builder.SetContentIntent (pending);

			// Notifications won't appear if they have the same Id, so a random one is used.
			var rndNum = new System.Random ((int)System.DateTime.UtcNow.Subtract (new System.DateTime(1970, 1, 1)).Ticks);
			var notificationManager = (NotificationManager)Context.GetSystemService (Android.App.Service.NotificationService);
			notificationManager.Notify ( rndNum.Next( int.MaxValue ), builder.Build ());
		}
	}
}
