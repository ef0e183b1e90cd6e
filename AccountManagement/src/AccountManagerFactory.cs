/*
 * Hands out shared, lazily built instances of the account manager, push notification service,
 * login-failure repository and push category converter, keeping each in a static field so repeated
 * calls return the same object. Server addresses come from environment variables when set,
 * otherwise from built-in defaults, and the data folder defaults to the user's personal folder,
 * created if missing. Changing any of the three settings clears the cached managers, push service
 * and repository so the next call builds them with the new value; the category converter is kept.
 * The push service's registrar changes are forwarded to the static RegistrarUpdated event.
 */
using System;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using AccountManagement.Migration;

namespace AccountManagement
{
    public static class AccountManagerFactory
    {
        private static TutkAccountManager _tutkAccountManager;
        private static DemoAccountManager _demoAccountManager;
        private static PushNotificationService _pushNotificationService;
        private static PushNotificationCategoryConverter _pushNotificationCategoryConverter;
        private static ILoginFailureRepository _loginFailureRepository;
        private static string _accountServerUri = Environment.GetEnvironmentVariable("ACCOUNT_SERVER_URI") ?? "https://account.service.example:9900";
        private static string _pushServerUri = Environment.GetEnvironmentVariable("PUSH_SERVER_URI") ?? "https://push.service.example/tpns";
        private static string _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
        /// <summary>
        /// Raised with the two strings from the push service's RegistrarChanged event; because it
        /// is static, subscribers stay attached across Forget.
        /// </summary>
        public static event Action<string, string> RegistrarUpdated;

        // Settings: the account and push server addresses and the folder of the user-settings files.
        // Setting one drops the managers already made, so the next Make uses the new value.
        public static string AccountServerUri { get { return _accountServerUri; } set { _accountServerUri = value; Forget(); } }
        public static string PushServerUri { get { return _pushServerUri; } set { _pushServerUri = value; Forget(); } }
        public static string DataFolder { get { return _dataFolder; } set { _dataFolder = value; Forget(); } }

        private static void Forget()
        {
            _tutkAccountManager = null;
            _demoAccountManager = null;
            _pushNotificationService = null;
            _loginFailureRepository = null;
        }

        /// <summary>
        /// Passes userName as the type argument, so only a name of "demo" (any case) yields the
        /// demo manager.
        /// </summary>
        public static IAccountManager Make(string userName)
        {
            return Make(false, userName);
        }

        /// <summary>
        /// The first call for each kind fixes allowsPointsInTwoAreas; later calls return the cached
        /// instance whatever flag they pass. A null type throws on ToLower.
        /// </summary>
        public static IAccountManager Make(bool allowsPointsInTwoAreas = false, string type = "")
        {
            type = type.ToLower();
            if (type == "demo")
                return _demoAccountManager ?? (_demoAccountManager = new DemoAccountManager(allowsPointsInTwoAreas));
            return _tutkAccountManager ?? (_tutkAccountManager =
                       new TutkAccountManager(
                           AccountServerUri, Migrator.UserSettingsDatabaseFullName, allowsPointsInTwoAreas, null));
        }

        internal static IPushNotificationService MakePushMNotificationService()
        {
            if (_pushNotificationService == null)
            {
                _pushNotificationService = new PushNotificationService(
                    new PushRestService(PushServerUri));
                _pushNotificationService.RegistrarChanged += (s, r) => RegistrarUpdated?.Invoke(s, r);
            }

            return _pushNotificationService;
        }

        public static ILoginFailureRepository MakeLoginFailureRepository()
        {
            // By the constructor's argument order this allows 2 failures within a 5-minute window
            // before a 5-minute lock.
            return _loginFailureRepository ?? (_loginFailureRepository = new LoginFailureRepository(
                Migrator.UserSettingsDatabaseFullName, 2, TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(5)));
        }

        public static IPushNotificationCategoryConverter MakePushNotificationCategoryConverter()
        {
            return _pushNotificationCategoryConverter ??
                   (_pushNotificationCategoryConverter = new PushNotificationCategoryConverter());
        }
    }
}
