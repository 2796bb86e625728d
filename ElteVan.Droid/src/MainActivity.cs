/*
 * Hosts the Android entry activity for a Xamarin.Forms app. OnCreate initializes Forms and its
 * libraries, registers Android service implementations into the Autofac container, loads the
 * shared App, starts push registration, and turns shared login, logout and token messages into
 * package broadcasts. The static activity reference and the static IsAppActive flag are updated
 * across lifecycle callbacks so other code can read them. Incoming intents may carry a push
 * payload in their extras, an OAuth2 redirect with a "code" query parameter, or a deep link, and
 * each is routed to a shared-app handler. ResolutionReceiver listens for a connection-failure
 * broadcast and shows the Google Play Services resolution or error dialog on the activity.
 */
namespace ElteVan.Droid
{
    using System;
    using System.Linq;
    using System.Text;
    
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using Android.Locations;
    using Android.Provider;
    using Android.Net;
    
    using Autofac;
    using Gcm.Client;
    using Gcm;
    
    using GUI.Contracts;
    using GUI.Models;
    using GUI.Services.Contracts;
    using Domain.DTO.Business.V2;
    using Newtonsoft.Json;
    using XLabs.Forms.Controls;
    using Android.Gms.Common;
    using Xamarin.Forms;

    /// <summary>
    /// SingleTask means a relaunch, including the oauth2redirect URI matched by the filter below,
    /// reaches the existing instance through OnNewIntent instead of creating a second activity.
    /// Orientation and screen-size changes are handled in place rather than recreating it.
    /// </summary>
    [Activity(Label = "", Icon = "@drawable/icon", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/CustomTheme", LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme="@string/package_name", DataPath="/oauth2redirect")]
    public class MainActivity : XLabs.Forms.XFormsApplicationDroid
    {
        #region Fields - Private
        
        // Set in OnCreate and never cleared, so GetActivity returns null before the first OnCreate
        // and keeps returning the last created instance afterwards.
        private static MainActivity _thisActivity;

        // Registered in OnCreate for the GOOGLE_SERVICE_CONNECTION_FAILED action only.
        private ResolutionReceiver _resolutionReceiver;
        
        #endregion Fields
    
        #region Methods - Public Static
    
        public static MainActivity GetActivity()
        {
            return _thisActivity;
        }
    
        #endregion Methods
    
        #region Properties - Auto
    
        // True from OnCreate or OnResume until the next OnPause or OnDestroy.
        public static bool IsAppActive { get; set; }

        #endregion Properties
        
        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            // Assigned before any initialization, so code running during the init calls below can
            // already reach the activity through GetActivity.
            _thisActivity = this;

            // Forms.Init has to run before LoadApplication and the Forms-based inits; the Insights
            // call reads Forms.Context, which is available only after this.
            Xamarin.Forms.Forms.Init(this, bundle);

            Xamarin.Insights.Initialize(AppStrings.GetString("Insights"), Xamarin.Forms.Forms.Context, false);

            // Platform services are registered here, so they are in place before the shared App is
            // constructed below.
            InitializeDependencies();

            Xamarin.FormsMaps.Init(this, bundle);

            ZXing.Net.Mobile.Forms.Android.Platform.Init();

			var x = new HybridWebViewRenderer();

            _resolutionReceiver = new ResolutionReceiver();
            // The receiver needs an activity to run UI code on and to host the dialogs it shows.
            _resolutionReceiver.Activity = this;

            var intent = new IntentFilter();
            intent.AddAction("com.eltevan.user.GOOGLE_SERVICE_CONNECTION_FAILED");

            this.RegisterReceiver(_resolutionReceiver, intent);

            var application = new App();
            LoadApplication(application);

            IsAppActive = true;

            if (App.SessionmEnabled)
            {
                // The callbacks type is looked up by assembly-qualified name at run time. If
                // Type.GetType returns null, Activator.CreateInstance throws, so this branch
                // depends on that assembly being loadable whenever SessionmEnabled is true; the
                // null check below only covers an instance that does not implement the interface.
                string classFullName = "Com.Sessionm.Api.SessionMActivityLifecycleCallbacks, SessionM.SDK.Android.Bindings, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";

                var lifecycleCallbacks = Activator.CreateInstance(Type.GetType(classFullName))
                                                  as Android.App.Application.IActivityLifecycleCallbacks;
                if (lifecycleCallbacks != null)
                {
                    Application.RegisterActivityLifecycleCallbacks(lifecycleCallbacks);
                }
            }

            // On a cold start from a notification, the push payload is in the launching intent's
            // extras. Here navigation is confirmed (true), whereas OnNewIntent passes false.
            ProcessPushFromBundle(Intent.Extras, true);

            // Boolean.Parse accepts only "True" or "False" (case-insensitive) and throws
            // otherwise. When true, the token service starts only if Play Services report success;
            // when false, registration goes through GcmClient.
            var useGcmForPushes = Boolean.Parse(AppStrings.GetString("UseGcmForPushes"));
    
            if (useGcmForPushes)
            {
                if (IsPlayServicesAvailable())
                {
                    Intent tokenIntent = new Intent(this, typeof(AndroidPushTokenService));
                    this.StartService(tokenIntent);
                }
            }
            else
            {
                RegisterWithGCM();
            }

            // The user account payload is ignored; only the broadcast matters, so components
            // outside the Forms layer can react to the session change.
            MessagingCenter.Subscribe<object, Domain.DTO.User.V2.UserAccount>(this, ElteVan.Domain.Constants.LoginMessage, (sender, userAccount) =>
            {
                this.SendBroadcast(new Intent("com.eltevan.user.LOGIN"));
            });

            MessagingCenter.Subscribe<object>(this, ElteVan.Domain.Constants.WillDestroyTokens, (sender) =>
            {
                this.SendBroadcast(new Intent("com.eltevan.user.TOKENS_WILL_BE_DESTROYED"));
            });

            MessagingCenter.Subscribe<object>(this, ElteVan.Domain.Constants.LogoutMessage, (sender) =>
            {
                this.SendBroadcast(new Intent("com.eltevan.user.LOGOUT"));
            });
        }

        // Reads a JSON PushAction stored under the PushAction key and passes it to
        // App.PushActionResponder. A null bundle or a missing key does nothing, while malformed
        // JSON throws out of this method.
        protected void ProcessPushFromBundle(Bundle bundle, bool confirmNavigation = true)
        {
            try
            {
                if (bundle != null && bundle.ContainsKey(ElteVan.Domain.Constants.PushAction))
                {
                    var action = JsonConvert.DeserializeObject<PushAction>(bundle.GetString(ElteVan.Domain.Constants.PushAction));
                    App.PushActionResponder.ProcessPushAction(action, confirmNavigation, true);
                }
            }
            finally
            {
            }
        }

        // Static and guarded by App.Container being null, so a recreated activity reuses the
        // existing container. Every registration is a single instance except ITypeMethods, which
        // gets one instance per lifetime scope.
        public static void InitializeDependencies()
        {
            if (App.Container == null)
            {
                App.InitializeDependencies((cb) =>
                {
                    cb.RegisterType<Droid.Services.Impl.AndroidFileLogger>().As<Domain.Services.Contracts.V2.ILoggerService>().SingleInstance();
                    cb.RegisterType<AndroidDeviceInfo>().As<IDeviceInfo>().SingleInstance();
                    cb.RegisterType<AndroidLocation>().As<ILocationService>().SingleInstance();
                    cb.RegisterType<AndroidLocalStorage>().As<ILocalStorage>().SingleInstance();
                    cb.RegisterType<AndroidFacebook>().As<IFacebook>().SingleInstance();
                    cb.RegisterType<AndroidGoogleAnalytics>().As<IAnalytics>().SingleInstance();
                    cb.RegisterType<AndroidTypeMethods>().As<ITypeMethods>().InstancePerLifetimeScope();
                    cb.RegisterType<AndroidPushRegistration>().As<IPushRegistration>().SingleInstance();
                    cb.RegisterType<AndroidNetworkConnectionService>().As<INetworkConnectionService>().SingleInstance();
                    cb.RegisterType<AndroidTextMeasurement>().As<ITextMeasurement>().SingleInstance();
                    cb.RegisterType<AndroidScreenSize>().As<IScreenSize>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidImageMeasurement>().As<IImageMeasurement>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidLocalNotification>().As<ILocalNotification>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidPersistService>().As<IPersistService>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidGoogleSignOnOAuth>().As<IGoogleSignOn>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidCrossAppStorage>().As<ICrossAppStorage>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidVersion>().As<IVersion>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidDeviceAlert>().As<IDeviceAlert>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidApplicationState>().As<IApplicationState>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidAppRatingService>().As<IAppRatingService>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidIdentifier>().As<IIdentifier>().SingleInstance();
                    cb.RegisterType<Droid.Services.Impl.AndroidSandboxWebViewService>().As<ISandboxWebViewService>().SingleInstance();
                });
            }
        }

        #region Lifecycle Handlers
        
        // Subscribers receive the same DeviceBackButton object and can set BackButtonHandled. The
        // flag is read after Send returns, and the default back behaviour runs only when no
        // subscriber claimed the press.
        public override void OnBackPressed()
        {
            var e = new DeviceBackButton();

            MessagingCenter.Send<object, DeviceBackButton>(this, ElteVan.Domain.Constants.DeviceBackButtonPressed, e);

            if (e.BackButtonHandled == false)
            {
                base.OnBackPressed();
            }
        }

        // The device and manifest checks run before Register, which uses the sender ID taken from
        // the app strings.
        private void RegisterWithGCM()
        {
            // Check to ensure everything's set up right
            GcmClient.CheckDevice(this);
            GcmClient.CheckManifest(this);
            
            // Register for push notifications
            App.LoggerService.WriteMessage("Registering device...");
            GcmClient.Register(this, AppStrings.GetString("GoogleSenderID"));
        }

        protected override void OnResume()
        {
            base.OnResume();

            IsAppActive = true;

            // BluetoothEnableReceiver is enabled only while the activity is in the foreground, and
            // OnPause disables it again. DontKillApp keeps the process from being killed when the
            // component state changes.
            var receiver = new ComponentName(this, Java.Lang.Class.FromType(typeof(BluetoothEnableReceiver)));
            var pm = this.PackageManager;
            pm.SetComponentEnabledSetting(receiver, ComponentEnabledState.Enabled, ComponentEnableOption.DontKillApp);
        }

        protected override void OnPause()
        {
            base.OnPause();

            IsAppActive = false;

            var receiver = new ComponentName(this, Java.Lang.Class.FromType(typeof(BluetoothEnableReceiver)));
            var pm = this.PackageManager;
            pm.SetComponentEnabledSetting(receiver, ComponentEnabledState.Disabled, ComponentEnableOption.DontKillApp);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            IsAppActive = false;
        }

        #endregion Lifecycle Handlers

        #region Methods - GCM
        
        // Any code other than Success, including errors that are resolvable, returns false and
        // skips the token service.
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GooglePlayServicesUtil.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
                return false;
            else
                return true;
        }
        
        #endregion Methods

        protected override void OnActivityResult(Int32 requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);

            // The app is already running here, so the push is processed without navigation
            // confirmation (false). All of this app's notifications are then cleared.
            ProcessPushFromBundle(intent.Extras, false);

            var manager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            manager.CancelAll();

            // For example, data of "<scheme>:/oauth2redirect?code=abc" calls
            // ReceivedGoogleCode("abc"). Any other URI with data is treated as a deep link, and an
            // intent with no data only runs the push and notification steps above.
            if (intent.Data != null && intent.Data.QueryParameterNames.Contains("code")) {

                string code = intent.Data.GetQueryParameter("code");
                App.Container.Resolve<IGoogleSignOn>().ReceivedGoogleCode(code);

            } else if (intent.Data != null) {

                GUI.Helpers.UrlHelper.HandleDeepLink(intent.Data.ToString());

            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // The scanner library gets the result first for its own requests, then this method
            // checks the app's own request codes. Only the first grant result is examined; an
            // empty array, as from a cancelled request, is reported as false.
            ZXing.Net.Mobile.Forms.Android.PermissionsHandler.OnRequestPermissionsResult (requestCode, permissions, grantResults);

            if (requestCode == AndroidConstants.LT_STORAGE_REQUEST) // storage permission check
            {
                if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    MessagingCenter.Send<object, Boolean>(this, ElteVan.Domain.Constants.StoragePermissionChanged, true);
                }
                else
                {
                    MessagingCenter.Send<object, Boolean>(this, ElteVan.Domain.Constants.StoragePermissionChanged, false);
                }
            }

            if (requestCode == AndroidConstants.LT_LOCATION_REQUEST) // Location permission check
            {
                if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    MessagingCenter.Send<object, Boolean>(this, ElteVan.Domain.Constants.LocationPermissionChanged, true);
                }
                else
                {
                    MessagingCenter.Send<object, Boolean>(this, ElteVan.Domain.Constants.LocationPermissionChanged, false);
                }
            }
        }
    }

    /// <summary>
    /// Turns a Play Services connection-failure broadcast into a user-facing resolution flow on the
    /// activity set in Activity.
    /// </summary>
    public class ResolutionReceiver : BroadcastReceiver
    {
        #region Properties - Auto

        /// <summary>
        /// Must be set before a broadcast arrives, because OnReceive dereferences it whenever a
        /// ConnectionResult is present.
        /// </summary>
        public Activity Activity { get; set; }

        #endregion

        public override void OnReceive(Context context, Intent intent)
        {
            // A missing extra, or one that is not a ConnectionResult, is ignored.
            var extra = intent.GetParcelableExtra ("com.eltevan.user.CONNECTION_RESULT");

            var result = extra as ConnectionResult;

            if (result != null) 
            {
                Activity.RunOnUiThread(() => {

                    if (result.HasResolution)
                    {
                        // The outcome comes back to MainActivity.OnActivityResult with this
                        // request code, where only the base implementation runs.
                        result.StartResolutionForResult(Activity, AndroidConstants.GOOGLE_SERVICE_CONNECTION_FAILED_CODE);
                    }
                    else
                    {
                        // No resolution is possible, so the library's own error dialog is shown
                        // with request code 0.
                        GooglePlayServicesUtil.ShowErrorDialogFragment(result.ErrorCode, Activity, 0); 
                    }

                });

            }
        }
    }
}
