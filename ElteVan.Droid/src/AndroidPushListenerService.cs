/*
 * Handles incoming push messages. The bundle entry under Constants.PushAction is read as JSON into
 * a PushAction. If the app is active, the action goes straight to App.PushActionResponder.
 * Otherwise a local notification is shown. In that background path the dependency container is
 * built if needed, and this service is handed to the notifier as its Android context. Messages
 * without that key are only logged.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.OS;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Droid.Services;

namespace ElteVan.Droid
{
    /// <summary>
    /// Android push notification listener service.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class AndroidPushListenerService : GcmListenerService
    {
        #region Overrides

        /// <summary>
        /// Called when [message received].
        /// </summary>
        public override void OnMessageReceived(string from, Bundle data)
        {
            App.LoggerService.WriteMessage($"MESSAGE RECEIVED: {from}");

            // If a push action exists, process it or present it as a notification...
            if (data.ContainsKey(Constants.PushAction))
            {
                var jsonPushAction = data.GetString(Constants.PushAction);
                // A deserialized null ends handling with no action and no notification.
                var pushAction = JsonConvert.DeserializeObject<PushAction>(jsonPushAction);

                if (pushAction == null)
                    return;

                // Check to see if application is in focus, only invoke immediate action if in focus
                if (MainActivity.IsAppActive)
                {
                    App.PushActionResponder.ProcessPushAction(pushAction, true, true);
                }
                else
                {
                    // A push can arrive when the activity has not built the container, so it is
                    // built here before anything is resolved from it.
                    if (App.Container == null)
                        MainActivity.InitializeDependencies();

                    var localNotifier = App.Container.Resolve<ILocalNotification>();

                    // Must run before PresentNotification, so that a notifier needing a context
                    // has one even with no activity running.
                    this.ConfirmContextExists(localNotifier);

                    // The title is fixed. The body comes from the action's Message, and the whole
                    // action is passed along with the notification.
                    localNotifier.PresentNotification("New Message!", pushAction.Message, pushAction);
                }
            }
        }

        #endregion

        #region Private Methods

        // Only objects implementing IRequiresContext are changed, and an existing context is never
        // replaced. Other objects pass through untouched.
        private void ConfirmContextExists(object anObjectThatMayRequireContext)
        {
            if (anObjectThatMayRequireContext is IRequiresContext)
            {
                var localNotification = (IRequiresContext)anObjectThatMayRequireContext;
                if (localNotification.Context == null)
                {
                    localNotification.Context = this;
                }
            }
        }
        #endregion
    }
}
