/*
 * The root of every request type here. Its constructor stamps each request with the app's build,
 * commit and version strings from AppStrings, and with the OS, model, advertising identifier and
 * device type from the IDeviceInfo service. Because it resolves from App.Container, the container
 * must be ready before any request is built.
 */
using System;
using Autofac;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class SimpleRequest
	{
		public SimpleRequest ()
		{
            // A missing or non-numeric build string is logged and gives AppBuild 0 instead of
            // failing the construction. For example, "abc" makes int.Parse throw a
            // FormatException, so AppBuild becomes 0.
            try {
                AppBuild = int.Parse(AppStrings.GetString(Constants.AppBuildNumber));
            } catch(Exception x) {
                App.LoggerService.WriteMessage("*** UNABLE TO POPULATE BUILD NUMBER, check AppStrings.json *** " + x.Message);
                AppBuild = 0;
            }
            // Unlike the build number, these strings are assigned as returned, with no parsing or
            // fallback.
            AppCommit = AppStrings.GetString(Constants.AppCommit);
            AppVersion = AppStrings.GetString(Constants.AppVersionNumber);

            // The service is resolved on every construction, so each new request reads the device
            // data again.
            var deviceInfo = App.Container.Resolve<IDeviceInfo>();
            DeviceOS = deviceInfo.GetOSVersion();
            DeviceModel = deviceInfo.GetDeviceModel();
            AdvertisingID = deviceInfo.GetAdvertisingID();
            MobileDeviceType = deviceInfo.GetDeviceType();
		}

		public string BusinessID { get; set; }

        public int AppBuild { get; set; }
        public string AppCommit { get; set; }
        public string AppVersion { get; set; }
        public string DeviceOS { get; set; }
        public string DeviceModel { get; set; }
        public string AdvertisingID { get; set; }
        public DTO.User.V2.DeviceType MobileDeviceType { get; set; }
	}
}
