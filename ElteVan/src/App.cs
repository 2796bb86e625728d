using System;
using System.Collections.Generic;
using Autofac;
using Xamarin.Forms;
using ElteVan.BeaconManager;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.GUI.AlertHandling;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.ErrorHandling;
using ElteVan.GUI.Models;
using ElteVan.GUI.Push;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Implementations;
using ElteVan.Mobile.Localization;
using ElteVan.Template.BottomBar;

namespace ElteVan
{
	/// <summary>
	/// The application. Its statics are used by background services too, before or without an
	/// App instance.
	/// </summary>
	public class App : Application
	{
		private static Dictionary<string, BusinessDetails> _businesses = new Dictionary<string, BusinessDetails> ();

		/// <summary>
		/// Turns API errors and exceptions into alerts and sign-outs while the app lives.
		/// </summary>
		private readonly ErrorHandler _errorHandler;

		public App ()
		{
			var localize = DependencyService.Get<ILocalize> ();
			if (localize != null)
			{
				AppResources.Culture = localize.GetCurrentCultureInfo ();
			}
			if (Container == null)
			{
				InitializeDependencies (null);
			}
			_errorHandler = new ErrorHandler ();

			// The home sends LoginMessage with the account it fetched; a sign-out clears it. While the
			// member is signed in, beacons are monitored in the background as the settings allow.
			MessagingCenter.Subscribe<object, UserAccount> (this, Constants.LoginMessage, (sender, account) => { CurrentUser = account; MonitorBeacons (); });
			MessagingCenter.Subscribe<object, NotificationPreference> (this, Constants.PreferenceChanged, (sender, preference) => { if (preference.Type == NotificationType.Location) MonitorBeacons (); });
			MessagingCenter.Subscribe<object> (this, Constants.WillDestroyTokens, (sender) => Container.Resolve<ILocationService> ().StopMonitoringBeacons ());
			MessagingCenter.Subscribe<object> (this, Constants.LogoutMessage, (sender) => CurrentUser = null);

			MainPage = StaffApp ? (Page)new BeaconManagerRootPage (new BeaconListPage ()) : new NavigationWithHomePageList ();
			AlertPresenter = new AlertHandler (MainPage);
			PushMapper = new PushPageMapper ();
			PushActionResponder = (IPushActionResponder)MainPage;
		}

		/// <summary>
		/// Monitors beacons (check-ins on entering and leaving) when they are enabled in AppStrings and
		/// the member allows location notifications, and stores that consent for the beacon receiver.
		/// </summary>
		static void MonitorBeacons ()
		{
			Container.Resolve<INotificationSettingsManager> ().GetPreference (NotificationType.Location, (preference) =>
			{
				var allowed = BeaconsEnabled && preference != null && preference.On;
				Container.Resolve<IPersistService> ().SetValue<bool> (Constants.UserAllowedBeacons, allowed);
				Device.BeginInvokeOnMainThread (() =>
				{
					var locationService = Container.Resolve<ILocationService> ();
					if (allowed)
						locationService.StartMonitoringBeacons ();
					else
						locationService.StopMonitoringBeacons ();
				});
			}, null);
		}

		protected override void OnStart ()
		{
			Tracker.RecordEvent (AnalyticsCategories.App, AnalyticsActions.AppStarted, null);
		}

		protected override void OnResume ()
		{
			Tracker.RecordEvent (AnalyticsCategories.App, AnalyticsActions.BecameActive, null);
			MessagingCenter.Send<object> (this, Constants.AppResumed);
		}

		protected override void OnSleep ()
		{
			Tracker.RecordEvent (AnalyticsCategories.App, AnalyticsActions.SessionEnded, null);
			MessagingCenter.Send<object> (this, Constants.AppWentToSleep);
		}

		public static IContainer Container { get; private set; }

		public static ILoggerService LoggerService => Container.Resolve<ILoggerService> ();

		public static IAnalytics Tracker => Container.Resolve<IAnalytics> ();

		public static IAlertPresentation AlertPresenter { get; set; }

		public static UserAccount CurrentUser { get; set; }

		public static IPushActionResponder PushActionResponder { get; set; }

		public static IPushPageMapper PushMapper { get; set; }

		/// <summary>
		/// Made once per install from the device identifier (a new GUID where the platform gives
		/// none) and kept in the persist service.
		/// </summary>
		public static string RetailerAppDeviceID
		{
			get
			{
				var persist = Container.Resolve<IPersistService> ();
				bool isForBusiness;
				var id = persist.GetValue<string> (Constants.RetailerAppDeviceID, out isForBusiness);
				if (string.IsNullOrEmpty (id))
				{
					id = Container.IsRegistered<IIdentifier> () ? Container.Resolve<IIdentifier> ().GetID () : null;
					id = string.IsNullOrEmpty (id) ? Guid.NewGuid ().ToString () : id;
					persist.SetValue<string> (Constants.RetailerAppDeviceID, id);
				}
				return id;
			}
		}

		public static bool BeaconsEnabled => IsSet (Constants.EnableBeacons);

		public static bool SessionmEnabled => IsSet (Constants.SessionmEnabled);

		/// <summary>
		/// The staff beacon manager (AdminAppStrings.json) rather than the member app.
		/// </summary>
		public static bool StaffApp => IsSet ("StaffApp");

		private static bool IsSet (string key)
		{
			bool value;
			return bool.TryParse (AppStrings.GetString (key), out value) && value;
		}

		/// <summary>
		/// Registers the shared services, then the platform's, so that the platform's win.
		/// </summary>
		public static void InitializeDependencies (InjectionInit platformInit)
		{
			var builder = new ContainerBuilder ();
			builder.RegisterType<LoggerService> ().As<ILoggerService> ().SingleInstance ();
			builder.RegisterType<UserAccountService> ().As<IUserAccountServiceV2> ().SingleInstance ();
			builder.RegisterType<BusinessService> ().As<IBusinessService> ().SingleInstance ();
			builder.RegisterType<ProgramMemberActivityService> ().As<IProgramMemberActivityService> ().SingleInstance ();
			builder.RegisterType<ProgramAdminService> ().As<IProgramAdminService> ().SingleInstance ();
			builder.RegisterType<AuthService> ().As<IAuthService> ().SingleInstance ();
			builder.RegisterType<NotificationSettingsManager> ().As<INotificationSettingsManager> ().SingleInstance ();
			builder.RegisterType<PersistEnvironmentService> ().As<IPersistEnvironmentService> ().SingleInstance ();
			builder.RegisterType<PushTokenStorage> ().As<IPushTokenStorage> ().SingleInstance ();
			platformInit?.Invoke (builder);
			Container = builder.Build ();
		}

		public static void GetCurrentBusiness (Action<BusinessDetails> onFinish)
		{
			GetBusiness (AppStrings.GetString (Constants.BusinessID), onFinish);
		}

		/// <summary>
		/// Calls back on the main thread with the business, fetched once. A failure is sent as
		/// APIError or APIException and does not call back.
		/// </summary>
		public static void GetBusiness (string businessID, Action<BusinessDetails> onFinish)
		{
			BusinessDetails business;
			lock (_businesses)
			{
				_businesses.TryGetValue (businessID ?? "", out business);
			}
			if (business != null)
			{
				Device.BeginInvokeOnMainThread (() => onFinish (business));
				return;
			}

			Container.Resolve<IBusinessService> ().GetBusinesses (businessID, null, BusinessSort.Name, ListSortDirection.Ascending, 0, 1, (response) =>
			{
				if (response.Code != DomainResponseCode.Success || response.Payload == null || response.Payload.Count == 0)
				{
					MessagingCenter.Send<object, DomainResponse> (typeof (App), Constants.APIError, response);
					return;
				}

				business = response.Payload [0];
				lock (_businesses)
				{
					_businesses [businessID ?? ""] = business;
				}
				var persist = Container.Resolve<IPersistService> ();
				if (business.Programs != null && business.Programs.Count > 0)
				{
					persist.SetValue<string> (Constants.ProgramID, business.Programs [0].ID);
				}
				persist.SetValue<string> (Constants.BusinessName, business.Name);
				persist.SetValue<BeaconConfiguration> (Constants.BeaconConfig, business.BeaconConfig);
				Device.BeginInvokeOnMainThread (() => onFinish (business));
			}, (exception) =>
			{
				MessagingCenter.Send<object, Exception> (typeof (App), Constants.APIException, exception);
			});
		}
	}
}
