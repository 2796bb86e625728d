/*
 * Defines the broadcast action names, request codes and two state enums for the Android layer. The
 * location service broadcasts the beacon start, stop and Bluetooth-request actions.
 */
namespace ElteVan.Droid
{
	public static class AndroidConstants
	{
		public const string LT_START_BEACON = "com.eltevan.beacon.START";
		public const string LT_STOP_BEACON = "com.eltevan.beacon.STOP";

		public const string LT_REQUEST_BLUETOOTH = "com.eltevan.beacon.REQUEST_BLUETOOTH";
		public const string LT_NO_BLUETOOTH = "com.eltevan.beacon.NO_BLUETOOTH";
		public const string LT_ENABLED_BLUETOOTH = "com.eltevan.beacon.LT_ENABLED_BLUETOOTH";
		public const string LT_RANGE_BEACON = "com.eltevan.beacon.LT_RANGE_BEACON";

		public const string LT_USER_LOGIN = "com.eltevan.user.LOGIN";
		public const string LT_USER_LOGOUT = "com.eltevan.user.LOGOUT";
		public const string LT_TOKENS_WILL_BE_DESTROYED = "com.eltevan.user.TOKENS_WILL_BE_DESTROYED";

		public const string GOOGLE_SERVICE_CONNECTION_FAILED = "com.eltevan.user.GOOGLE_SERVICE_CONNECTION_FAILED";
		public const int GOOGLE_SERVICE_CONNECTION_FAILED_CODE = 10000;
		public const string CONNECTION_RESULT = "com.eltevan.user.CONNECTION_RESULT";

		public const string LT_USER_NO_EXTERNAL_STORE = "com.eltevan.user.LT_USER_NO_EXTERNAL_STORE";

		public const int LT_STORAGE_REQUEST = 100;
		/// <summary>
		/// Passed as the request code when the app asks for fine-location permission.
		/// </summary>
		public const int LT_LOCATION_REQUEST = 101;
	}

	public enum DeviceSupport
	{
		/// <summary>
		/// Used when BleNotAvailableException is thrown. NotActive is used when the availability
		/// check returns false.
		/// </summary>
		NotAvailable  = -1,
		NotActive = 0,
		Active = 1
	}

	public enum PermissionState
	{
		Unknown,
		Denied,
		Granted
	}

}
