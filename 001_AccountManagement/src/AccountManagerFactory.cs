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
        public static event Action<string, string> RegistrarUpdated;

        public static IAccountManager Make(string userName)
        {
            return Make(false, userName);
        }

        public static IAccountManager Make(bool allowsPointsInTwoAreas = false, string type = "")
        {
            type = type.ToLower();
            if (type == "demo")
                return _demoAccountManager ?? (_demoAccountManager = new DemoAccountManager(allowsPointsInTwoAreas));
            return _tutkAccountManager ?? (_tutkAccountManager =
                       new TutkAccountManager(
                           "https://account.service.example:9900", Migrator.UserSettingsDatabaseFullName, allowsPointsInTwoAreas, null));
        }

        internal static IPushNotificationService MakePushMNotificationService()
        {
            if (_pushNotificationService == null)
            {
                _pushNotificationService = new PushNotificationService(
                    new PushRestService("https://push.service.example/tpns"));
                _pushNotificationService.RegistrarChanged += (s, r) => RegistrarUpdated?.Invoke(s, r);
            }

            return _pushNotificationService;
        }

        public static ILoginFailureRepository MakeLoginFailureRepository()
        {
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
