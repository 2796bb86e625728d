/*
 * Handles Android push notifications through several classes that share state via the Autofac
 * container, IPushTokenStorage and Xamarin.Forms MessagingCenter. AndroidPushTokenService fetches
 * a GCM token and stores it, and AndroidInstanceIDListenerService starts that service again
 * whenever the token is refreshed. AndroidPushRegistration reads the stored token to register or
 * unregister the device with the backend and to subscribe it to a GCM topic named after the
 * business ID. When pushes are off, the token is missing, or the preference lookup fails, it
 * registers only app info instead. PushReceiver and PushListener turn incoming messages into a
 * PushAction, which is processed at once if the app is active or otherwise shown as a local
 * notification.
 */
using System.Threading.Tasks;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Impl;
using ElteVan.Domain;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using Newtonsoft.Json;
using Android.Content;
using System;
using Autofac;
using Com.Sessionm.Api.Message;
using ElteVan.GUI.Contracts;
using Com.Sessionm.Api.Message.Notification.Service;
using Com.Sessionm.Api.Message.Notification.Data;
using ElteVan.Droid.Services;
using SessionM.SDK;
using SessionM.SDK.Identity;
using ElteVan.GUI.Helpers;
using Android.App;
using Android.OS;
using Android.Gms.Gcm;
using Android.Gms.Iid;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.SDK.AdmPushNotifications;
using ElteVan.GUI.SDK;
using SessionM.SDK.Push;
using System.Collections.Concurrent;
using Xamarin.Forms;

namespace ElteVan.Droid.Push
{  
    /// <summary>
    /// Every dependency is resolved from App.Container at call time, so the container must already
    /// be built before RegisterDevice or UnregisterDevice runs.
    /// </summary>
    public class AndroidPushRegistration : IPushRegistration
    {
        public AndroidPushRegistration()
        {}

        /// <summary>
        /// Does nothing without stored credentials. Otherwise the push preference decides: if
        /// pushes are on and a token exists, the mobile device is registered and the token is then
        /// subscribed to the topic. Pushes on without a token, pushes off, or a failed lookup each
        /// register only app info. Backend failures are published on MessagingCenter as APIError or
        /// APIException rather than thrown.
        /// </summary>
        public virtual void RegisterDevice()
        {
            IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
            IAuthService authSvc = App.Container.Resolve<IAuthService>();
            IUserAccountServiceV2 userService = App.Container.Resolve<IUserAccountServiceV2>();
            string businessID = AppStrings.GetString(Constants.BusinessID);

            if (!userService.UserHasCredentials())
            {
                App.LoggerService.WriteMessage("No user credentials, unable to register for pushes");
                return;
            }

            // A shared fallback used by three branches below. It records app info with the backend
            // and sends no push token.
            Action registerAppInfo = () =>
            {
                userService.RegisterAppInfo(businessID, registerResponse => {
                    // A non-success code is not thrown. Listeners of APIError receive the
                    // DomainResponse, with this registration object as the sender.
                    if (registerResponse.Code == Domain.DTO.Core.Response.V0.DomainResponseCode.Success)
                    {
                        App.LoggerService.WriteMessage("*** Registered app info ***");
                    }
                    else
                    {
                        App.LoggerService.WriteMessage("*** Unable to register app info... ***");

                        MessagingCenter.Send<object, Domain.DTO.Core.Response.V0.DomainResponse>(this, Constants.APIError, registerResponse);
                    }
                }, registerException => {
                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, registerException);
                });
            };

            INotificationSettingsManager notificationManager = App.Container.Resolve<INotificationSettingsManager>();
            notificationManager.GetPreference(
                NotificationType.Pushes,
                pref =>
                {
                    // The preference arrives through a callback, so all of the registration work
                    // below runs inside it.
                    if (pref.On)
                    {
                        // GCM Token Registration
                        string token = tokenStorage.GetToken();
                        if (string.IsNullOrEmpty(token))
                        {
                            App.LoggerService.WriteMessage("Token empty, unable to register for pushes, registering device instead");
                            registerAppInfo();
                            return;
                        }

                        // Only the business ID goes to this backend call. The token is used
                        // afterward, for the topic subscription.
                        userService.RegisterMobileDevice(businessID, 
                            response =>
                            {
                                // Response handling is moved to the UI thread, and
                                // RegisterDeviceWithGcm then moves the GCM subscription back off
                                // it in a background task.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                if (response.Code == Domain.DTO.Core.Response.V0.DomainResponseCode.Success)
                                    {

                                        App.LoggerService.WriteMessage("ElteVan Push Registration Succeeded!");

                                        // Perform GCM specific subscription logic, in a background task because it uses network calls

                                        RegisterDeviceWithGcm(token);
                                    }
                                    else
                                    {
                                        MessagingCenter.Send<object, Domain.DTO.Core.Response.V0.DomainResponse>(this, Constants.APIError, response);
                                    }
                                });
                            }, 
                            registrationException => {
                                MessagingCenter.Send<object, Exception>(this, Constants.APIException, registrationException);
                            });
                    }
                    else
                    {
                        App.LoggerService.WriteMessage("Pushes disabled, skipping push registration...");

                        registerAppInfo();
                    }
                },
                () =>
                {
                    App.LoggerService.WriteMessage("AN ERROR OCCURRED, REGISTERING APP INFO INSTEAD OF PUSHES");

                    registerAppInfo();
                });
        }

        /// <summary>
        /// Without a stored token, neither step runs. With a token, the topic unsubscription starts
        /// even when the user has no credentials, and the backend is told to drop the device only
        /// after that and only with credentials.
        /// </summary>
        public virtual void UnregisterDevice()
        {
            IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
            IUserAccountServiceV2 userService = App.Container.Resolve<IUserAccountServiceV2>();

            string token = tokenStorage.GetToken();
            if (string.IsNullOrEmpty(token))
            {
                App.LoggerService.WriteMessage("Token empty, unable to UNregister for pushes");
                return;
            }

            // Unregister from GCM topic
            UnregisterDeviceWithGcm(token);

            if (!userService.UserHasCredentials())
            {
                App.LoggerService.WriteMessage("No user credentials, unable to UNregister for pushes");
                return;
            }

            string businessID = AppStrings.GetString(Constants.BusinessID);

            // This call does not wait for the unsubscription task started above.
            userService.UnregisterMobileDevice(
                businessID,
                response => {
                    if (response.Code == Domain.DTO.Core.Response.V0.DomainResponseCode.Success)
                    {
                        App.LoggerService.WriteMessage("Successfully unregistered device from ElteVan");
                    }
                    else
                    {
                        MessagingCenter.Send<object, Domain.DTO.Core.Response.V0.DomainResponse>(this, Constants.APIError, response);
                    }
                },
                exception =>
                {
                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, exception);
                });
        }

        /// <summary>
        /// Runs in a thread-pool task because GcmPubSub makes network calls.
        /// </summary>
        protected virtual void RegisterDeviceWithGcm(string token)
        {
            Task.Run(() =>
            {
                // Subscribe to ElteVan Topic
                GcmPubSub pubsub = GcmPubSub.GetInstance(Android.App.Application.Context);
                // The topic is /topics/ followed by the upper-cased BusinessID string. For
                // example, a business ID of abc gives /topics/ABC.
                string topicName = $"/topics/{AppStrings.GetString("BusinessID").ToUpper()}";
                App.LoggerService.WriteMessage($"Subscribing to GCM Topic: {topicName}");
                pubsub.Subscribe(token, topicName, null);
            });
        }

        /// <summary>
        /// Uses the same topic name as RegisterDeviceWithGcm. Failures are logged and swallowed
        /// inside the task.
        /// </summary>
        protected virtual void UnregisterDeviceWithGcm(string token)
        {
            Task.Run(() =>
            {
                try
                {
                    // Unsubscribe from ElteVan Topic
                    GcmPubSub pubsub = GcmPubSub.GetInstance(Android.App.Application.Context);
                    string topicName = $"/topics/{AppStrings.GetString("BusinessID").ToUpper()}";
                    App.LoggerService.WriteMessage($"Unsubsribing from GCM Topic: {topicName}");
                    pubsub.Unsubscribe(token, topicName);
                }
                catch (Exception e)
                {
                    App.LoggerService.WriteMessage($"Failed to unregister: {e.Message}");
                }
            });
        }
    }

    /// <summary>
    /// This RegisterationIntentService should only ever be called and run when the user has
    /// consciously chosen to register for pushes
    /// IE, do NOT call this on app startup before the user has registered
    /// </summary>
    [Service(Exported = false)]
    public class AndroidPushTokenService : IntentService
    {
        /// <summary>
        /// Static, so token fetches from any instance of this service run one at a time, including
        /// container setup and the token write.
        /// </summary>
        static object locker = new object();

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                lock
                (locker)
                {
                    // The lines below resolve from the container, so the dependencies are built
                    // first if it is still null.
                    if (App.Container == null)
                    {
                        MainActivity.InitializeDependencies();
                    }

                    InstanceID instanceID = InstanceID.GetInstance(this);
                    // Blocking token request for the configured Google service ID with the GCM
                    // scope. IntentService runs OnHandleIntent on a worker thread, not the main
                    // thread.
                    string token = instanceID.GetToken(AppStrings.GetString(Constants.GoogleServiceID), Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope, null);

                    App.LoggerService.WriteMessage("GCM Registration token received");

                    IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
                    // Overwrites any earlier token. The registration classes in this file read
                    // this stored value later.
                    tokenStorage.SetToken(token);
                }
            }
            catch (Exception e)
            {
                // A failed fetch is only logged, and the token stored earlier stays in place.
                App.LoggerService.WriteMessage($"Failed to get registration token from GCM: {e.Message}");
            }
        }
    }

    // We need this, even though it's basically default behavior,
    // so that we can register the "com.google.android.gms.iid.InstanceID" action on Android
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    public class AndroidInstanceIDListenerService : InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {
            base.OnTokenRefresh();

            // On a refresh, a new token is fetched by starting AndroidPushTokenService, which
            // stores the new value.
            var intent = new Intent(this, typeof(AndroidPushTokenService));
            StartService(intent);
        }
    }
        
    /// <summary>
    /// Only broadcasts sent by holders of the c2dm SEND permission reach this receiver, for both
    /// the RECEIVE and REGISTRATION actions.
    /// </summary>
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND", Exported = true)]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE", "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "${applicationId}" })]
    public class PushReceiver : GcmReceiver
    {    
        // Makes sure the container exists, lends this context to the local-notification manager
        // when there is no activity, and then routes the message. Messages whose extras hold a
        // parsable PushAction go to OnElteVanMessageReceived, and all others go to the base
        // GcmReceiver handling.
        public override void OnReceive(Context context, Intent intent)
        {
            if (App.Container == null)
            {
                MainActivity.InitializeDependencies();
            }

            ILocalNotification localNotificationManager = App.Container.Resolve<ILocalNotification>();
            var requiresContext = localNotificationManager as IRequiresContext;
            // The broadcast context is set only when MainActivity has no current activity.
            if (requiresContext != null && MainActivity.GetActivity() == null)
            {
                requiresContext.Context = context;
            }

            PushAction action = null;
            try
            {
                // A missing extras bundle, a missing key or invalid JSON all land in the catch and
                // leave action null.
                action = JsonConvert.DeserializeObject<PushAction>(intent.Extras.GetString(Constants.PushAction));
            }
            catch (Exception e)
            {
                App.LoggerService.WriteMessage($"Received push message doesn't have a 'PushAction': {e.Message}");
            }

            if (action == null)
            {
                // We don't know what this push is, so process it as a basic push
                base.OnReceive(context, intent);
            }
            else
            {
                OnElteVanMessageReceived(context, intent);
            }
        }

        // Parses the PushAction again from the same extras and returns without doing anything if
        // none can be read.
        void OnElteVanMessageReceived(Context context, Intent intent)
        {
            Bundle data = intent.Extras;

            PushAction action = null;
            try
            {
                action = JsonConvert.DeserializeObject<PushAction>(data.GetString(Constants.PushAction));
            }
            catch (Exception e)
            {
                App.LoggerService.WriteMessage($"Received push message doesn't have a 'PushAction': {e.Message}");
            }
            if (action == null)
            {
                // If we don't have a push action, we can't do anything
                return;
            }

            // The title falls back to the localized NewMessage string unless the payload's
            // gcm.notification.title is non-empty.
            string title = AppStrings.GetLocalizedString("NewMessage");
            if (data.ContainsKey("gcm.notification.title"))
            {
                string titleString = data.GetString("gcm.notification.title");
                if (!string.IsNullOrEmpty(titleString))
                {
                    title = titleString;
                }
            }

            // If our app is already active, process the push right away...
            if (MainActivity.IsAppActive)
            {
                // When the app is active, the action is handled in the app and no notification is
                // shown. Otherwise a notification is posted with action.Message as its body and
                // the action attached.
                App.PushActionResponder.ProcessPushAction(action);
            }
            else
            {
                // App isn't running, so we need to present a notification to open the app
                // Make sure our container is initialized
                if (App.Container == null)
                {
                    MainActivity.InitializeDependencies();
                }

                var localNotificationManager = App.Container.Resolve<ILocalNotification>();
                localNotificationManager.PresentNotification(title, action.Message, action);
            }
        }
    }

    [Android.App.Service(Exported = false), Android.App.IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class PushListener : GCMListenerService
    {
        // Builds a PushAction from the message. A deep-link URL becomes a navigation action when
        // UrlHelper can read it, anything else becomes a PushMessage, and the body is always
        // copied into Message.
        public override void SendNotification(INotificationMessage message)
        {
            PushAction pushAction = null;
            if (message.ActionType == NotificationMessageActionType.DeepLink)
            {
                pushAction = UrlHelper.GetPushNavActionFromUrl(message.ActionURL);
            }

            if (pushAction == null)
            {
                // The action was null - OR - the action wasn't something we could process from a URL...
                // so default back to a generic message, which will pop an alert box for the user to see
                pushAction = new PushMessage();
            }

            // Always override whatever message we got from the Url...
            // Even though this is sent separate from the NotificaitonMessage, internal,
            // ElteVan logic expects it to be included with the original push action
            pushAction.Message = message.Body;

            // The container is built here if needed, because the state check and the notification
            // manager both resolve from it.
            if (App.Container == null)
            {
                MainActivity.InitializeDependencies();
            }

            IApplicationState appState = App.Container.Resolve<IApplicationState>();
            // Activity is judged by IApplicationState here, while PushReceiver uses
            // MainActivity.IsAppActive.
            if (appState.State == ApplicationStatus.Active)
            {
                // App is active, process the push action immediately
                App.PushActionResponder.ProcessPushAction(pushAction);
            }
            else
            {
                // App isn't running, so we need to present a notification to open the app
                var localNotificationManager = App.Container.Resolve<ILocalNotification>();
                // The title and body come from the incoming message, not from the parsed action.
                localNotificationManager.PresentNotification(message.Title, message.Body, pushAction);
            }

        }
    }

    /// <summary>
    /// Keeps the base backend registration but makes both GCM topic steps empty. Instead, the
    /// stored token goes to MessagesManager the first time an auth-state or user update shows the
    /// user registered. _setToken makes that handover happen once, until UnregisterDevice clears
    /// it.
    /// </summary>
    public class SMPushRegistration : AndroidPushRegistration
    {
        bool _setToken = false;

        public SMPushRegistration()
        {
            // Both handlers do the same work. Whichever event arrives first sets _setToken, and
            // the other then skips.
            Xamarin.Forms.MessagingCenter.Subscribe<object, AuthState>(this, Constants.SessionMAuthStateUpdate, (sender, state) =>
            {
                if (state == AuthState.RegistrationLinkSuccess && !_setToken)
                {
                    // we need to set the GCM Token...

                    // User just got registered, so we need to set the GCM token

                    _setToken = true;

                    // We should already have the push token
                    IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
                    string pushToken = tokenStorage.GetToken();

                    // Pushes are enabled before the registration ID is set, and both calls use the
                    // shared MessagesManager instance.
                    MessagesManager.Instance.SetPushNotificationEnabled(Java.Lang.Boolean.True);
                    MessagesManager.Instance.SetPushNotificationRegistrationID(pushToken);
                }
            });

            Xamarin.Forms.MessagingCenter.Subscribe<object, SessionMUser>(this, Constants.SessionmUserUpdate, (sender, user) =>
            {
                if (user.Registered && !_setToken)
                {
                    // User just got registered, so we need to set the GCM token
                    _setToken = true;

                    // We should already have the push token
                    IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
                    string pushToken = tokenStorage.GetToken();

                    MessagesManager.Instance.SetPushNotificationEnabled(Java.Lang.Boolean.True);
                    MessagesManager.Instance.SetPushNotificationRegistrationID(pushToken);
                }
            });
        }

        public override void RegisterDevice()
        {
            base.RegisterDevice();
        }

        public override void UnregisterDevice()
        {
            base.UnregisterDevice();

            // Cleared after the base unregistration, so the next registration event hands the
            // token over again.
            _setToken = false;
        }

        /// <summary>
        /// These empty overrides remove the GCM topic subscribe and unsubscribe steps from
        /// RegisterDevice and UnregisterDevice.
        /// </summary>
        protected override void RegisterDeviceWithGcm(string token) { }

        protected override void UnregisterDeviceWithGcm(string token) { }
    }

    /// <summary>
    /// Does no backend registration, because RegisterDevice and UnregisterDevice are empty. The
    /// token handover to MessagesManager is driven only by the two MessagingCenter subscriptions
    /// made in the constructor.
    /// </summary>
    public class SMPushRegistration2 : IPushRegistration
    {
        bool _setToken = false;

        public SMPushRegistration2()
        {
            Xamarin.Forms.MessagingCenter.Subscribe<object, AuthState>(this, Constants.SessionMAuthStateUpdate, (sender, state) =>
            {
                if (state == AuthState.RegistrationLinkSuccess && !_setToken)
                {
                    // we need to set the GCM Token...

                    // User just got registered, so we need to set the GCM token

                    _setToken = true;

                    // We should already have the push token
                    IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
                    string pushToken = tokenStorage.GetToken();

                    MessagesManager.Instance.SetPushNotificationEnabled(Java.Lang.Boolean.True);
                    MessagesManager.Instance.SetPushNotificationRegistrationID(pushToken);
                }
                else if (state != AuthState.RegistrationLinkSuccess)
                {
                    _setToken = false;
                }
            });

            Xamarin.Forms.MessagingCenter.Subscribe<object, SessionMUser>(this, Constants.SessionmUserUpdate, (sender, user) =>
            {
                if (user.Registered && !_setToken)
                {
                    // User just got registered, so we need to set the GCM token
                    _setToken = true;

                    // We should already have the push token
                    IPushTokenStorage tokenStorage = App.Container.Resolve<IPushTokenStorage>();
                    string pushToken = tokenStorage.GetToken();

                    MessagesManager.Instance.SetPushNotificationEnabled(Java.Lang.Boolean.True);
                    MessagesManager.Instance.SetPushNotificationRegistrationID(pushToken);
                }
                else if (!user.Registered)
                {                 
                    _setToken = false;
                }
            });
        }

        public void RegisterDevice()
        {

        }

        public void UnregisterDevice()
        {

        }
    }
}
