/*
 * Responds to Firebase instance-ID token refreshes by logging the new token, clearing
 * RegistrationIntentService's cached token and starting that service so registration runs again.
 */
using Android.App;
using Android.Content;
using Firebase.Iid;
using log4net;
using System.Reflection;

namespace AndroidRSC.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    class TutkInstanceIDListenerService : FirebaseInstanceIdService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public override void OnTokenRefresh()
        {
            Logger.Info("OnTokenRefresh");

            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Logger.Info("Refreshed token: " + refreshedToken);

            // Reset the cached platform token
            RegistrationIntentService.Token = "";

            // Clearing the cached token first means the service sees no stored token and performs
            // a fresh registration.
            var intent = new Intent(this, typeof(RegistrationIntentService));
            StartService(intent);
        }
    }
}
