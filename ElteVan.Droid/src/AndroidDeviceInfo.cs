namespace ElteVan.Droid
{
	using System;
	using Android.Content;
	using Android.Gms.Ads.Identifier;
	using ElteVan.Domain.DTO.User.V2;
	using ElteVan.Droid.Services.Impl;
	using ElteVan.GUI.Services.Contracts;

	/// <summary>
	/// Android device info for the shared layer; the device type is always Android and the
	/// advertising id is withheld when the user limits ad tracking.
	/// </summary>
	public class AndroidDeviceInfo : AndroidVersion, IDeviceInfo, IVersion
	{
		#region Public Methods

		public DeviceType GetDeviceType()
		{
			return DeviceType.Android;
		}

		public string GetAdvertisingID()
		{
			try
			{
				if (MainActivity.GetActivity() != null)
				{
					// Requires a live activity; if none exists, or the lookup throws, the method
					// returns null.
					AdvertisingIdClient.Info info = AdvertisingIdClient.GetAdvertisingIdInfo(MainActivity.GetActivity());

					// When limit-ad-tracking is on the id is not returned, so callers must handle
					// null.
					if (!info.IsLimitAdTrackingEnabled)
						return info.Id;
				}
			}
			catch (Exception ex)
			{
				App.LoggerService.WriteMessage("Unable to retrieve ad id: " + ex.Message);
			}

			return null;
		}

		#endregion
	}
}
