/*
 * Android implementations of the OS version query, a short vibration and the app's foreground
 * state. Failures are logged and replaced by defaults rather than thrown.
 */
using System;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Contracts;
using Android.OS;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidVersion : IVersion
	{
		public AndroidVersion()
		{
		}

		/// <summary>
		/// Compares the release string numerically. Example: "7.1.2" against (7, 1) gives true, and
		/// against (8, 0) gives false. A missing minor counts as 0, and a non-numeric major, such
		/// as the fallback text, gives false.
		/// </summary>
		public bool IsSystemVersionGreaterThanOrEqualTo(int major, int minor)
		{
			var parts = (GetOSVersion() ?? string.Empty).Split('.');
			int systemMajor;
			int systemMinor = 0;
			if (!int.TryParse(parts[0], out systemMajor))
				return false;

			if (parts.Length > 1)
				int.TryParse(parts[1], out systemMinor);

			return systemMajor > major || (systemMajor == major && systemMinor >= minor);
		}	

		public string GetOSVersion()
		{
			string OS = "UNKNOWN OS VERSION";
			try
			{
				OS = Build.VERSION.Release;
			}
			catch
			{
				App.LoggerService.WriteMessage("Unable to retrieve OS version");
			}

			return OS;
		}

		public string GetDeviceModel()
		{
			string Model = "UNKNOWN";
			try
			{
				Model = Build.Model;
			}
			catch
			{
				App.LoggerService.WriteMessage("Unable to retrieve model name");
			}

			return Model;
		}
	}

	public class AndroidDeviceAlert : IDeviceAlert
	{
		public AndroidDeviceAlert()
		{
		}

		public void ShortVibrate()
		{
			try
			{
				// Skipped silently when no activity exists, since a context is needed for the
				// vibrator service.
				if (MainActivity.GetActivity() != null)
				{
					var context = MainActivity.GetActivity();
					var v = (Vibrator)context.GetSystemService(Android.Content.Context.VibratorService);
					// Duration in milliseconds.
					v.Vibrate(100);
				}
			}
			catch
			{
				App.LoggerService.WriteMessage("FAILED TO VIBRATE PHONE");
			}
		}
	}

	public class AndroidApplicationState : IApplicationState
	{
		public AndroidApplicationState()
		{

		}

		public ApplicationStatus State {
			get
			{
				// Active only while MainActivity reports itself active; every other case counts as
				// Background.
				if (MainActivity.IsAppActive)
					return ApplicationStatus.Active;

				return ApplicationStatus.Background;					
			}
		}


	}
}
