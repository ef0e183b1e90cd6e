using System.Globalization;
using System.Reflection;
using System.Threading;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using Android.App;
using Android.Content;
using Firebase.Iid;
using log4net;

namespace AndroidRSC.Services
{
    /// <summary>
    /// Registers this phone's push token with the push server for the account that logs in. The
    /// token is registered once per account manager (new server or data folder settings make a new
    /// one); clearing Token (as a token refresh does) registers anew.
    /// </summary>
    [Service]
    public class RegistrationIntentService : IntentService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RegistrationIntentService() : base("RegistrationIntentService")
        {
        }

        /// <summary>
        /// The push token last registered; empty until one is.
        /// </summary>
        public static string Token { get; set; } = "";

        private static IAccountManager _registeredWith;

        public static string ApplicationIdentifier => Application.Context?.PackageName;

        public static string DeviceIdentifier => FirebaseInstanceId.Instance.Id;

        protected override void OnHandleIntent(Intent intent)
        {
            var token = FirebaseInstanceId.Instance.Token;
            var accountManager = AccountManagerFactory.Make(false, "");
            if (Token == token && _registeredWith == accountManager)
            {
                return;
            }

            Token = token;
            _registeredWith = accountManager;
            var request = new RegisterMobileDeviceRequest
            {
                Registrar = PushNotificationRegistrar.Google,
                RegistrarDeviceToken = token,
                ApplicationIdentifier = ApplicationIdentifier,
                MobileDeviceIdentifier = DeviceIdentifier,
                Language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName
            };
            Logger.Info($"Registering for push: {request}");
            // The registration waits for a login, so it gets a thread of its own.
            new Thread(() => accountManager.RegisterMobileDeviceThread(request)) { IsBackground = true }.Start();
        }
    }
}
