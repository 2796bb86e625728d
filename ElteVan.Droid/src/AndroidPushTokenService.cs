/*
 * Fetches a GCM registration token from InstanceID, using the sender ID from AppStrings, and saves
 * it to IPushTokenStorage. AndroidPushRegistration later reads it from there. The service is
 * started from the instance ID refresh listener. A failed fetch is logged and leaves the stored
 * token unchanged.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm.Iid;
using Autofac;
using ElteVan.Domain;
using ElteVan.GUI.Services.Contracts;
using System;

namespace ElteVan.Droid
{
    /// <summary>
    /// Android push token service.
    /// </summary>
    [Service(Exported = false)]
    public class AndroidPushTokenService : IntentService
    {
        #region Statics

        /// <summary>
        /// Static, so concurrent fetch-and-store runs in any instance of this service are
        /// serialized.
        /// </summary>
        private static object locker = new object();

        #endregion

        #region Overrides

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                lock (locker)
                {
                    var instanceID = InstanceID.GetInstance(this);
                    // OnHandleIntent runs on the IntentService worker thread, so this blocking
                    // token request does not hold up the UI thread.
                    var token = instanceID.GetToken(AppStrings.GetString(Constants.GoogleServiceID),
                                                "GCM",
                                                null);

                    App.LoggerService.WriteMessage("GCM Registration token received");

                    // Save token to cache
                    var cacheService = App.Container.Resolve<IPushTokenStorage>();
                    // Saving inside the lock keeps the stored token in step with the most recent
                    // completed fetch.
                    cacheService.SetToken(token);
                }
            }
            catch (Exception ex)
            {
                App.LoggerService.WriteMessage("Failed to get registration token from GCM: " + ex.Message);
            }
        }

        #endregion
    }
}
