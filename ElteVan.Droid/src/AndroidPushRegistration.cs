/*
 * Registers and unregisters this device for push notifications. RegisterDevice needs stored
 * credentials. It then reads the user's push preference. If pushes are on and a token is stored,
 * it registers the device with the server. On success it either subscribes to a GCM topic or
 * registers with an Azure Notification Hub, depending on a string setting. In every other case it
 * only registers app info. UnregisterDevice first removes the hub registration or topic
 * subscription, then tells the server if credentials exist. Hub and topic calls run on background
 * tasks that nobody awaits. Failures are reported as MessagingCenter messages, or only logged.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;
using Android.OS;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using DomainNotificationPreference = ElteVan.Domain.DTO.User.V2.NotificationPreference;
using DomainUserNotificationType = ElteVan.Domain.DTO.User.V2.NotificationType;
using WindowsAzure.Messaging;

namespace ElteVan.Droid
{
    /// <summary>
    /// Android platform push registration.
    /// </summary>
    public class AndroidPushRegistration : IPushRegistration
    {
        #region Constructor

        public AndroidPushRegistration()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the hub.
        /// </summary>
        private NotificationHub Hub { get; set; }

        #endregion

        #region IPushRegistration Implementation Methods

        /// <summary>
        /// Registers the device for pushes.
        /// </summary>
        public void RegisterDevice()
        {
            var tokenStorage = App.Container.Resolve<IPushTokenStorage>();
            var authService = App.Container.Resolve<IAuthService>();
            var settingsManager = App.Container.Resolve<INotificationSettingsManager>();
            var userService = App.Container.Resolve<IUserAccountServiceV2>();
            // The same business ID goes to the server calls and is used as the Azure "r:" tag.
            var businessID = AppStrings.GetString(Constants.BusinessID);

            // Checked before anything else, so without credentials not even app info is
            // registered.
            if (!userService.UserHasCredentials())
            {
                App.LoggerService.WriteMessage("No user credentials, unable to register for pushes");
                return;
            }

            // A shared fallback used in three cases: an empty token, pushes turned off, and a
            // failed preference lookup.
            Action registerAppInfo = () =>
            {
                userService.RegisterAppInfo(businessID,
                    registerResponse =>
                    {
                        if (registerResponse.Code == DomainResponseCode.Success)
                        {
                            App.LoggerService.WriteMessage("*** Registered app info ***");
                        }
                        else
                        {
                            App.LoggerService.WriteMessage("*** Unable to register app info... ***");
                            // Server-side failures are broadcast under Constants.APIError.
                            // Transport exceptions go out under Constants.APIException.
                            MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, registerResponse);
                        }

                    },
                    registerException => { MessagingCenter.Send<object, Exception>(this, Constants.APIException, registerException); });
            };

            // The push preference gates everything: when it is off, or the lookup fails, only app
            // info is registered and no hub or topic subscription is made.
            settingsManager.GetPreference(DomainUserNotificationType.PushNotification,
                pref =>
                {
                    if (pref.On)
                    {
                        var token = tokenStorage.GetToken();
                        // No token has been stored yet by AndroidPushTokenService, so the device
                        // cannot be registered with GCM or Azure.
                        if (string.IsNullOrEmpty(token))
                        {
                            App.LoggerService.WriteMessage("Token empty, unable to register for pushes, registering device instead");
                            registerAppInfo();
                            return;
                        }

                        // The server registration must succeed before any GCM or Azure work
                        // starts. A failure stops there and is only broadcast.
                        userService.RegisterMobileDevice(businessID,
                            response =>
                            {
                                // The response is handled on the UI thread. Both the error
                                // broadcast and the start of the hub or topic work happen from
                                // there.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (response.Code == DomainResponseCode.Success)
                                    {
                                        App.LoggerService.WriteMessage("ElteVan Push Registration Succeeded!");

                                        var gcmBool = false;
                                        // A missing or unparsable value leaves gcmBool false, so
                                        // Azure is the default. Parsing ignores case, so "true" or
                                        // "True" selects GCM.
                                        bool.TryParse(AppStrings.GetString(Constants.UseGcmForPushesKey), out gcmBool);

                                        if (gcmBool)
                                        {
                                            this.RegisterDeviceWithGcm(token);
                                        }
                                        else
                                        {
                                            // The user ID is read from the auth service at this
                                            // point, after the server call has returned.
                                            this.RegisterDeviceWithAzure(token, authService.UserID, businessID);
                                        }
                                    }
                                    else
                                    {
                                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, response);
                                    }
                                });
                            },
                            registrationException => { MessagingCenter.Send<object, Exception>(this, Constants.APIException, registrationException); });
                    }
                    else
                    {
                        App.LoggerService.WriteMessage("Pushes disabled, skipping push registration...");
                        registerAppInfo();
                    }
                }, () =>
                {
                    App.LoggerService.WriteMessage("AN ERROR OCCURRED, REGISTERING APP INFO INSTEAD OF PUSHES");
                    registerAppInfo();
                });
        }

        /// <summary>
        /// Unregisters the device from GCM/Azure pushes.
        /// </summary>
        public void UnregisterDevice()
        {
            var tokenStorage = App.Container.Resolve<IPushTokenStorage>();
            var userService = App.Container.Resolve<IUserAccountServiceV2>();

            // Without a token nothing is undone, including the server-side registration.
            var token = tokenStorage.GetToken();
            if (string.IsNullOrEmpty(token))
            {
                App.LoggerService.WriteMessage("Token empty, unable to UNregister for pushes");
                return;
            }

            var gcmBool = false;
            bool.TryParse(AppStrings.GetString(Constants.UseGcmForPushesKey), out gcmBool);

            // The GCM or Azure removal is started before the credential check. It happens even
            // when the server call below is skipped.
            if (gcmBool)
            {
                this.UnregisterDeviceWithGcm(token);
            }
            else
            {
                this.UnregisterDeviceWithAzure(token);
            }

            if (!userService.UserHasCredentials())
            {
                App.LoggerService.WriteMessage("No user credentials, unable to UNregister for pushes");
                return;
            }

            var businessID = AppStrings.GetString(Constants.BusinessID);

            // Unregister mobile device with ElteVan server
            userService.UnregisterMobileDevice(businessID,
                response =>
                {
                    // Success is only logged. Failures are broadcast in the same way as in
                    // RegisterDevice.
                    if (response.Code == DomainResponseCode.Success)
                    {
                         App.LoggerService.WriteMessage("Successfully unregistered device from ElteVan");
                    }
                    else
                    {
                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, response);
                    }
                },
                exception => { MessagingCenter.Send<object, Exception>(this, Constants.APIException, exception); });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers the device with Azure.
        /// </summary>
        private void RegisterDeviceWithAzure(object token, string userID, string retailerID)
        {
            // A new hub is built on every registration; UnregisterDeviceWithAzure reuses this
            // instance, or builds one if no registration has run since startup.
            this.UpdateHubPath();

            // Runs on a background task. The auth service is resolved again, and registration is
            // skipped silently if no user ID is set at that moment.
            Action registerDevice = () =>
            {
                try
                {
                    var authService = App.Container.Resolve<IAuthService>();
                    if (!string.IsNullOrEmpty(authService.UserID))
                    {
                        var objToken = token.ToString();
                        // Clears every earlier registration for this token first, so the device
                        // ends up with one registration carrying the current tags.
                        this.Hub.UnregisterAll(objToken);

                        // For example, userID "42" and retailerID "B7" give the tags "u:42" and
                        // "r:B7".
                        var tags = new[] { "u:" + userID, "r:" + retailerID };
                        var registration = this.Hub.Register(token.ToString(), tags);

                        App.LoggerService.WriteMessage("Registered with Azure for push notifications");
                    }
                }
                catch (Exception ex)
                {
                    // Any hub exception is caught here and broadcast under
                    // Constants.ApplicationException, because nothing awaits the task.
                    MessagingCenter.Send<object, Exception>(this, Constants.ApplicationException, ex);
                }
            };

            // Start queues the work and returns at once. The caller learns nothing about its
            // outcome.
            var task = new Task(registerDevice);
            task.Start();
        }

        /// <summary>
        /// Unregisters the device with Azure.
        /// </summary>
        private void UnregisterDeviceWithAzure(object token)
        {
            // If RegisterDeviceWithAzure has not run since startup, the hub is built here.
            if (this.Hub == null)
            {
                this.UpdateHubPath();
            }

            Action unregisterDevice = () =>
            {
                try
                {
                    var objToken = token.ToString();
                    // Removes every hub registration for the token, whatever its tags.
                    this.Hub.UnregisterAll(objToken);
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send<object, Exception>(this, Constants.ApplicationException, ex);
                }
            };

            var task = new Task(unregisterDevice);
            task.Start();
        }

        /// <summary>
        /// Registers the device with GCM.
        /// </summary>
        private void RegisterDeviceWithGcm(string token)
        {
            Action registerDevice = () =>
            {
                // Uses the application context, so this works without an activity.
                var pubSub = GcmPubSub.GetInstance(global::Android.App.Application.Context);

                // The topic is built from the upper-cased business ID. For example, "ab12" becomes
                // "/topics/AB12". Unsubscribe builds the same string, so the two calls match.
                var businessUUID = AppStrings.GetString("BusinessID").ToUpper();
                var topic = $"/topics/{businessUUID}";

                App.LoggerService.WriteMessage($"Subscribing to GCM Topic: {topic}");

                // Runs without a try/catch, unlike the unsubscribe path.
                pubSub.Subscribe(token, topic, null);
            };

            var task = new Task(registerDevice);
            task.Start();
        }

        /// <summary>
        /// Unregisters the device with GCM.
        /// </summary>
        private void UnregisterDeviceWithGcm(string token)
        {
            Action unregisterDevice = () =>
            {
                try
                {
                    var pubSub = GcmPubSub.GetInstance(global::Android.App.Application.Context);

                    var businessUUID = AppStrings.GetString("BusinessID").ToUpper();
                    var topic = $"/topics/{businessUUID}";

                    App.LoggerService.WriteMessage($"Unsubsribing from GCM Topic: {topic}");
                    pubSub.Unsubscribe(token, topic);
                }
                catch (Exception ex)
                {
                    // An unsubscribe failure is only logged and not broadcast.
                    App.LoggerService.WriteMessage($"Failed to unregister: {ex.Message}");
                }
            };

            var task = new Task(unregisterDevice);
            task.Start();
        }

        /// <summary>
        /// Updates the hub.
        /// </summary>
        private void UpdateHubPath()
        {
            // Builds a new hub from the name and connection string in AppStrings and replaces the
            // one held before.
            this.Hub = new NotificationHub(AppStrings.GetString("AzureNotificationHubName"),
                AppStrings.GetString("AzureConnectionString"), global::Android.App.Application.Context);
        }

        #endregion
    }
}
