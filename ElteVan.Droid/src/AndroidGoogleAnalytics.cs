/*
 * Sends app events to Google Analytics through one tracker created in the constructor, which also
 * sets a 30-minute dispatch period, verbose logging and uncaught exception reporting. Each event
 * category is prefixed with the app name.
 */
namespace ElteVan.Droid
{
	using System.Collections.Generic;
	using Android.Gms.Analytics;
	using Android.Gms.Analytics.HitBuilders;
	using Android.Content;
	using Java.Lang;
	using ElteVan.GUI.Services.Contracts;
	using Xamarin.Forms;
	using Xamarin.Forms.Platform.Android;

	public class AndroidGoogleAnalytics : IAnalytics
	{
		#region Attributes

		private GoogleAnalytics _googleAnalytics;
		private Tracker _tracker;

		#endregion

		#region Constructor

		public AndroidGoogleAnalytics()
		{
			// Get the GA instance.            
			_googleAnalytics = GoogleAnalytics.GetInstance(Forms.Context);

			// Set the periodic dispatch interval to 30 minutes (in seconds).            
			_googleAnalytics.SetLocalDispatchPeriod(1800);

			// Use the most verbose logging level.
			_googleAnalytics.Logger.LogLevel = 0;

			// The tracker id is read from app strings.
			_tracker = _googleAnalytics.NewTracker(AppStrings.GetString("GAIdentifier"));

			// Enable uncaught exception handling.            
			_tracker.EnableExceptionReporting(true);
		}

		#endregion

		public void RecordEvent(string category, string action, string label, double value)
		{
			// For example, AppName "X" and category "Login" give "X-Login".
			string eventCategory = AppStrings.GetString("AppName") + "-" + category;

			IDictionary<string, string> eventHit = new EventBuilder()
										.SetCategory(eventCategory)
										.SetAction(action)
										.SetLabel(label)
										.SetValue((long) value)
										.Build();
			_tracker.Send(eventHit);
		}
	}
}
