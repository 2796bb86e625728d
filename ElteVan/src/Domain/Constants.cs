/*
 * Holds app-wide values as public static fields. These are three nullable environment flags read
 * by IsProductionEnv, string keys grouped into regions, and numeric and TimeSpan limits such as
 * the request timeout that RequestHandler copies in its constructor. DeepLinkKeys and
 * PageBindingKeys hold further string keys. None of the fields is const or readonly, so any code
 * can reassign them at run time, and later readers see the new value.
 */
namespace ElteVan.Domain
{
	using System;

	public static class Constants
	{		
		/// <summary>
		/// IsProductionEnv treats unset (null) and false alike; only an explicit true marks the
		/// build as a non-production environment.
		/// </summary>
		public static bool? Debug;
		public static bool? QA;
		public static bool? UAT;
		
		/// <summary>
		/// Tests Debug, then QA, then UAT, and the first flag that is true decides the label. With
		/// QA and UAT both true, the result is "QA" and false. With no flag true, envString is null
		/// and the method returns true, so production is the outcome whenever the flags were never
		/// assigned.
		/// </summary>
		public static bool IsProductionEnv(out string envString)
		{
			if (Debug.HasValue && Debug.Value)
            {
            	envString = "DEV";
            	return false;
            }
            else if (QA.HasValue && QA.Value)
            {
            	envString = "QA";
            	return false;
            }
            else if(UAT.HasValue && UAT.Value)
            {
            	envString = "UAT";
            	return false;
            }
            envString = null;
			return true;
		}
		
		#region Message Constants

		/// <summary>
		/// String keys: most values repeat the field name, but several below differ, and code
		/// comparing keys sees only the value.
		/// </summary>
		public static string LoginMessage = "LoginMessage";

		public static string LogoutMessage = "LogoutMessage";

		public static string SetNewTokens = "SetNewTokens";

		public static string WillDestroyTokens = "WillDestroyTokens";

		public static string DeviceBackButtonPressed = "DeviceBackButtonPressed";

		public static string FormVerifierFailed = "FormVerifierFailed";

		public static string DeletedMessage = "DeletedMessage";

		public static string APIError = "APIError";

		public static string APIException = "APIException";

		public static string ApplicationException = "ApplicationException";

		public static string RewardPurchased = "RewardPurchased";

		public static string RewardRedeemed = "RewardRedeemed";

		/// <summary>
		/// The value spells Offscreen with a lowercase s, unlike the field name, so any literal
		/// compared against it must use that casing.
		/// </summary>
		public static string StoreCellWentOffScreen = "StoreCellWentOffscreen";

		public static string StoreCellCameOnScreen = "StoreCellCameOnScreen";

		public static string LocationPermissionGranted = "LocationPermissionGranted";

		public static string ShowModalPage = "ShowModalPage";

		public static string AppStarted = "AppStarted";

		public static string AppWentToSleep = "AppWentToSleep";

		public static string AppResumed = "AppResumed";

		public static string PushTokenReceived = "PushTokenReceived";

		public static string NoNewMessages = "NoNewMessages";

		public static string InvalidProfileFields = "InvalidProfileFields";

		public static string ReceivedRewardMember = "ReceivedRewardMember";

		public static string PagePresenterSet = "PagePresenterSet";

		/// <summary>
		/// The value is "Beacons", not the field name.
		/// </summary>
		public static string PersistedBeacons = "Beacons";

		public static string UpdatedLocation = "UpdatedLocation";

		public static string UserAllowedBeacons = "UserAllowedBeacons";

		public static string BeaconChanged = "BeaconChanged";

		public static string BusinessName = "BusinessName";

		public static string EnteredRegion = "EnteredRegion";

		public static string ExitedRegion = "ExitedRegion";

		public static string ShowDebugMessage = "ShowDebugMessage";

		/// <summary>
		/// The value keeps the spelling "Forground", so matching code must spell it the same way.
		/// </summary>
		public static string EnteredForground = "EnteredForground";

		/// <summary>
		/// Shares its value with UseGcmForPushesKey below, so both names address the same entry in
		/// any store they both index.
		/// </summary>
		public static string UseGcmForPushes = "UseGcmForPushes";

		public static string SubscribeToGcmTopic = "SubscribeToGcmTopic";

		public static string UnsubscribeFromGcmTopic = "UnsubscribeFromGcmTopic";

		public static string HeaderColorChanged = "HeaderColorChanged";
		
		public static string NoRewardHistory = "NoRewardHistory";
		
		public static string Latitude = "Latitude";
		
		public static string Longitude = "Longitude";
		
		#endregion

		#region Generic Constants

		/// <summary>
		/// 60000 ms is 60 seconds. RequestHandler copies this into its Timeout when it is
		/// constructed, so reassigning it only affects handlers created afterwards.
		/// </summary>
		public static int TimeoutInMilliseconds = 60000;

		#endregion

		#region Strings

		#region Beacon Config

		public static string EnableBeacons = "EnableBeacons";

		public static int NumberOfBeacons = 12;

		public static int BeaconTTL = 86400;

		#endregion

		#region Beacon Prefs

		public static int BeaconCheckinAttemptLimit = 3;

		public static string BeaconConfig = "BeaconConfig";

		public static string BeaconLastUpdateTime = "BeaconLastUpdateTime";

		public static string BeaconLastLatitude = "BeaconLastLatitude";

		public static string BeaconLastLongitude = "BeaconLastLongitude";

		public static string SavedBeacons = "SavedBeacons";

		public static string BeaconConfigChanged = "BeaconConfigChanged";

		public static string UserDeniedBeacons = "UserDeniedBeacons";

		public static string BluetoothNotSupported = "BluetoothNotSupported";

		#endregion

		#region Homepage

		public static string EnableTutorial = "EnableTutorial";

		public static string HasShownTutorial = "HasShownTutorial";

		/// <summary>
		/// Five ItemsPerPage values, all 20, each named for a different list.
		/// </summary>
		public static int RecentActivityItemsPerPage = 20;

		public static int MessagesItemsPerPage = 20;

		public static int LocationItemsPerPage = 20;

		public static int EventItemsPerPage = 20;

		public static int InterestRadius = 20;

		public static int RewardHistoryItemsPerPage = 20;

		public static string PreferenceChanged = "PreferenceChanged";

		public static string ProcessedPushAction = "ProcessedPushAction";

		public static string HomepageWasShown = "HomepageWasShown";

		public static string EmailVerificationSent = "EmailVerificationSent";

		public static string BluetoothRequestDateTime = "BluetoothRequestDateTime";

		/// <summary>
		/// TimeSpan(days, hours, minutes, seconds), so this is 60 days; the Bluetooth interval
		/// below is 3 days and the push interval 60 days.
		/// </summary>
		public static TimeSpan TimeBetweenBeaconRequests = new TimeSpan (60, 0, 0, 0);

		public static TimeSpan TimeBetweenBluetoothRequests = new TimeSpan (3, 0, 0, 0);
	
		public static string UserDeniedPushes = "UserDeniedPushes";

		public static TimeSpan TimeBetweenPushRequests = new TimeSpan (60, 0, 0, 0);
		#endregion

		#region Preference Keys

		public static string FacebookServiceID = "FacebookServiceID";

		/// <summary>
		/// The value is "GoogleSenderID", which differs from the field name.
		/// </summary>
		public static string GoogleServiceID = "GoogleSenderID";
		
		public static string UserHasLoggedInKey = "UserHasLoggedInKey";

		/// <summary>
		/// Same string as UseGcmForPushes above.
		/// </summary>
		public static string UseGcmForPushesKey = "UseGcmForPushes";

		public static string BusinessID = "BusinessID";

		public static string ProgramID = "ProgramID";

		public static string AppName = "AppName";

		public static string AppVersionNumber = "AppVersionNumber";

		public static string AppBuildNumber = "AppBuildNumber";

		public static string AppCommit = "AppCommit";

		public static string PreviousAppBuild = "PreviousAppBuild";

		public static string RetailerAppDeviceID = "RetailerAppDeviceID";

		/// <summary>
		/// The value is "customData", which differs from the field name; lookups use that literal.
		/// </summary>
		public static string PushAction = "customData";

		public static string ReviewBuild = "ReviewBuild";

		public static string AppleAppStoreReview = "AppleAppStoreReview";

		public static string GooglePlayStoreReview = "GooglePlayStoreReview";
		
		public static string AppleAppID = "AppleAppID";
		
		public static string BundleID = "BundleID";
		
		public static string StoragePermissionChanged = "StoragePermissionChanged";
		
		public static string LocationPermissionChanged = "LocationPermissionChanged";
		
		#endregion

		#region Global Config

		public static string GoogleIOSClientID = "GoogleIOSClientID";

		public static string GoogleAndroidClientID = "GoogleAndroidClientID";

		public static string GoogleScope = "GoogleScope";

		public static string GoogleRedirect = "GoogleRedirect";
		
        public static string AllowedAccessLevels = "AllowedAccessLevels";

		#endregion

		#region Sessionm

		public static string SessionmApiKey = "SessionmApiKey";

		public static string SessionmServerURL = "SessionmServerURL";

		public static string SessionmActivityViewFinishedLoading = "SessionmActivityViewFinishedLoading";

		public static string SessionmTokenProvider = "SessionmTokenProvider";

		public static string SessionmEnabled = "SessionmEnabled";

		public static string SessionmSessionUpdate = "SessionmSessionUpdate";

		public static string SessionmUserUpdate = "SessionmUserUpdate";

		#endregion

		#region Barcode/QR Code generation

		public static string CodeQR = "CodeQR";

		public static string Code128 = "Code128";

		public static string CodeITF = "CodeITF";

		#endregion

		#region Default Theme

		/// <summary>
		/// Color keys only; no color values are defined in this class.
		/// </summary>
		public static string DefaultBackgroundColor = "DefaultBackgroundColor";

		public static string AlternateBackgroundColor = "AlternateBackgroundColor";

		public static string LightFontColor = "LightFontColor";

		public static string DarkFontColor = "DarkFontColor";

		public static string AlternateFontColor = "AlternateFontColor";

		public static string PrimaryAccentColor = "PrimaryAccentColor";

		public static string SecondaryAccentColor = "SecondaryAccentColor";

		public static string DisableCancelColor = "DisableCancelColor";

		public static string AlertColor = "AlertColor";

		public static string TransluscentColor = "TransluscentColor";

		public static string ClearColor = "ClearColor";

		public static string FaintColor = "FaintColor";

		public static string TutorialBackground = "TutorialBackground";

		#endregion

		#endregion String
	}

	/// <summary>
	/// Deep-link key values are lowercase, unlike the other key classes, so case-sensitive lookups
	/// must supply lowercase names.
	/// </summary>
	public static class DeepLinkKeys
	{
		public static string ViewPage = "viewpage";

		public static string Identifier = "identifier";
	}

	/// <summary>
	/// Page keys; each value equals its field name.
	/// </summary>
	public static class PageBindingKeys
	{
		public static string MainPage = "MainPage";

		public static string Scanner = "Scanner";

		public static string KeywordPage = "KeywordPage";

		public static string PointConfirmationPage = "PointConfirmationPage";

		public static string ActivityPage = "ActivityPage";

		public static string StoreCategoryPage = "StoreCategoryPage";

		public static string StorePage = "StorePage";

		public static string LocationPage = "LocationPage";

		public static string LocationDetailPage = "LocationDetailPage";

		public static string MessagesPage = "MessagesPage";

		public static string MessageDetailPage = "MessageDetailPage";

		public static string WaysToEarnPage = "WaysToEarnPage";

		public static string WaysToEarnModalPage = "WaysToEarnModalPage";

		public static string MorePage = "MorePage";

		public static string ProfilePage = "ProfilePage";

		public static string EditProfilePage = "EditProfilePage";

		public static string WebPage = "WebPage";

		public static string LoginPage = "LoginPage";

		public static string ForgotLoginPage = "ForgotLoginPage";

		public static string RedeemPage = "RedeemPage";

		public static string PurchasePage = "PurchasePage";

		public static string EventsPage = "EventsPage";

		public static string EventDetailPage = "EventDetailPage";

		public static string TutorialPage = "TutorialPage";

		public static string LeaderboardPage = "LeaderboardPage";

		public static string SMActivityFeedPage = "SMActivityFeedPage";
	}
}
