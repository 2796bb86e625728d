// Stand-in for Xamarin.Insights (crash reporting, not served here): reports are written to the
// debug trace instead of being sent anywhere.
using System;
using System.Collections.Generic;

namespace Xamarin
{
	public static class Insights
	{
		public enum Severity
		{
			Warning,
			Error,
			Critical
		}

		public static void Initialize (string apiKey, object appContext, bool ensureNewInstance)
		{
		}

		public static void Report (Exception exception, Dictionary<string, string> extraData, Severity warningLevel)
		{
			var data = extraData == null ? "" : string.Join (", ", extraData);
			System.Diagnostics.Debug.WriteLine ("Insights " + warningLevel + ": " + exception + " " + data);
		}
	}
}
