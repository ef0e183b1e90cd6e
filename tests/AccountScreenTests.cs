using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using AccountManagement;
using AndroidRSC.Certificates;
using BrivaTia.Model.CertificateRepository;
using Android.Host;
using AndroidRSC.Activities;
using BrivaTia.Model.AutoMapping;
using Ixdalin.Core.Enumerations;
using ServiceModel.Enumerations;
using ServiceModel.EventLogDataParser;
using Ssi.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app's account-side screens (AndroidRSC) through the phone host's lines, begun behind the licence
    /// check on a login screen made without its constructor, against the account and push stand-in.
    /// </summary>
    [Collection("AccountManagerFactory")]
    public class AccountScreenTests : IDisposable
    {
        private const string Email = "user@example.com", Password = "Passw0rd1";
        // 20 characters and their checksum; the account server stores them with one more digit.
        private const string Home = "PANEL00000000000000129", Shop = "HOMEPANEL000000000423B", Cottage = "COTTAGE00000000000072E";
        private const string Push = "push a=PANEL00000000000000129;204;5;1EA5CA602C010102,event_type=7721";
        private readonly AccountServer.Server _server = new AccountServer.Server();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
        private readonly List<Phone> _phones = new List<Phone>();

        public AccountScreenTests()
        {
            AccountManagerFactory.AccountServerUri = _server.AccountUri;
            AccountManagerFactory.PushServerUri = _server.PushUri;
            AccountManagerFactory.DataFolder = _folder;
            _server.AddUser(Email, Password);
        }

        public void Dispose()
        {
            _phones.ForEach(p => p.Dispose());
            _server.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private Phone Start()
        {
            var phone = new Phone();
            _phones.Add(phone);
            phone.Start((LoginActivity)RuntimeHelpers.GetUninitializedObject(typeof(LoginActivity)));
            Assert.Null(phone.Crash);
            return phone;
        }

        // Runs host lines; a line the host could not do, or a crash, fails the test. Returns the last screen.
        private static string Run(Phone phone, params string[] lines)
        {
            var screen = "";
            foreach (var line in lines)
            {
                screen = phone.Run(line);
                Assert.False(screen.StartsWith("??"), line + "\n" + screen);
            }
            Assert.Null(phone.Crash);
            return screen;
        }

        private static string Until(Phone phone, Func<string, bool> seen)
        {
            var screen = "";
            for (var i = 0; i < 100 && !seen(screen = phone.Run("screen")); i++) Thread.Sleep(50);
            Assert.True(seen(screen), screen);
            return screen;
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        private void AddToServer(string email, string uid, string name) => _server.Read(s => { s.Accounts[email].Devices.Add((uid + "0", name)); return 0; });

        private Phone LogIn(string email = Email, string password = Password, bool remember = false)
        {
            var phone = Start();
            Run(phone, "type accountEmailAddress " + email, "type accountPassword " + password);
            if (remember) Run(phone, "tap rememberMeCheckBox");
            Run(phone, "tap loginButton", "until 5000 == DisconnectedActivity");
            return phone;
        }

        [Fact]
        public void LoginFieldErrorsThenTheDemoAccount()
        {
            var phone = Start();
            var screen = Run(phone, "type accountEmailAddress bad@", "type accountPassword", "tap loginButton");
            Assert.Contains("\"bad@\" error \"Enter a valid e-mail address.\"", screen);
            Assert.Contains("error \"Enter your password.\"", screen);
            screen = Run(phone, "type accountEmailAddress demo", "type accountPassword secret", "tap loginButton");
            Assert.Contains("error \"The demo account password is demo.\"", screen);
            Assert.DoesNotContain("Enter a valid e-mail address.", screen);
            screen = Run(phone, "type accountPassword demo", "tap loginButton", "until 5000 == DisconnectedActivity");
            Assert.Contains("[deviceName] \"AMAX Demo Panel\"", screen);
        }

        [Fact]
        public void RememberedAccountLogsInByItselfOnTheNextStart()
        {
            LogIn(remember: true).Dispose();
            AccountManagerFactory.DataFolder = _folder;
            Assert.False(AccountManagerFactory.Make(Email).UserLoggedIn);
            Run(Start(), "until 5000 == DisconnectedActivity");
            WaitFor(() => AccountManagerFactory.Make(Email).UserLoggedIn);
        }

        [Fact]
        public void BackWorksOnTheLoginScreenAfterAnAutoLoginAndLogout()
        {
            LogIn(remember: true).Dispose();
            var phone = Start();
            Run(phone, "until 5000 == DisconnectedActivity", "back", "button positive");
            WaitFor(() => !AccountManagerFactory.Make(Email).UserLoggedIn);
            Assert.Contains("toast: Press back again to exit.", Run(phone, "back"));
        }

        [Fact]
        public void LockedAccountCountsDownAndEnablesOkWhenTheLockEnds()
        {
            var phone = Start();
            Run(phone, "type accountEmailAddress " + Email, "type accountPassword wrong", "tap loginButton");
            Until(phone, s => !s.Contains("(disabled)") && !s.Contains("-- dialog"));
            // A second failure: the account is locked for 2 seconds.
            AccountManagerFactory.MakeLoginFailureRepository().IncrementConsecutiveAccountLoginFailures();
            var screen = Run(phone, "type accountPassword " + Password, "tap loginButton", "until 3000 Account locked");
            Assert.Contains("Try again in 2 seconds.", screen);
            Assert.Contains("[positive] OK (disabled)", screen);
            Until(phone, s => s.Contains("[positive] OK") && !s.Contains("OK (disabled)"));
            Run(phone, "button positive");
            Until(phone, s => !s.Contains("(disabled)"));
            Run(phone, "tap loginButton", "until 5000 == DisconnectedActivity");
        }

        [Fact]
        public void RegisterAnAccountThenResetItsPassword()
        {
            var phone = Start();
            var screen = Run(phone, "tap registerUser", "type registrationEmail new@example.com", "type registrationPassword Secret123",
                "tap registrationButton", "until 5000 is registered");
            Assert.DoesNotContain("more beneath", screen);
            Assert.Contains("== LoginActivity", Run(phone, "button positive"));
            Assert.True(_server.Read(s => s.Accounts.ContainsKey("new@example.com")));

            screen = Run(phone, "tap resetPassword", "type emailAddress new@example.com", "tap resetPasswordButton", "until 5000 E-mail sent");
            Assert.Contains("sent to new@example.com.", screen);
            Assert.DoesNotContain("more beneath", screen);
            Assert.Contains("new@example.com", _server.Read(s => s.ResetMails.Select(m => m.Email).ToList()));
            Assert.Contains("== LoginActivity", Run(phone, "button positive"));
        }

        [Fact]
        public void AboutAndLegalNoticesFromTheLoginAndHomeMenus()
        {
            var phone = Start();
            var screen = Run(phone, "menu menu_LegalNotices");
            Assert.Contains("== AboutActivity", screen);
            Assert.Contains("[about_version_number] \"Version 1.0 (1)\"", screen);
            Assert.Contains("log4net - Apache License 2.0", screen);
            screen = Run(phone, "up", "menu menu_ViewLegalNotices");
            Assert.Contains("[legalNoticesText] \"Alarm panel remote control", screen);
            screen = Run(phone, "back", "type accountPassword demo", "tap loginButton", "until 5000 == DisconnectedActivity", "menu menu_about");
            Assert.Contains("[about_version_number] \"Version 1.0 (build 1)\"", screen);
            Assert.Contains("== DisconnectedActivity", Run(phone, "up"));
        }

        [Fact]
        public void HomeShowsTheNoPanelStateChecksTheNetworkAndLogsOutThroughBack()
        {
            var phone = LogIn();
            Assert.Contains("[deviceName] \"No panels yet. Add a panel.\"", Run(phone, "screen"));
            var screen = Run(phone, "network off", "menu menu_about", "back");
            Assert.Contains("-- dialog \"No network\"", screen);
            screen = Run(phone, "button positive", "network on", "back");
            Assert.Contains("-- dialog \"Log out\"", screen);
            Assert.Contains("== DisconnectedActivity", Run(phone, "button negative"));
            Assert.Contains("== LoginActivity", Run(phone, "back", "button positive"));
            WaitFor(() => !AccountManagerFactory.Make(Email).UserLoggedIn);
        }

        [Fact]
        public void PanelsRefreshedFromTheServerAddedChosenAndRenamed()
        {
            AddToServer(Email, Home, "Home");
            var phone = LogIn();
            Assert.Contains("[deviceName] \"Choose a panel\"", Run(phone, "screen"));
            AddToServer(Email, Shop, "Shop");
            var screen = Run(phone, "tap deviceListButton", "until 5000 [panelName] \"Shop\"");
            Assert.Contains("2 rows", screen);

            screen = Run(phone, "tap deviceListFloatingActionBtn", "type deviceUidText " + Cottage.Substring(0, 21) + "F",
                "type deviceNameText Cottage", "tap addDeviceButton");
            Assert.Contains("error \"The panel ID is not valid.\"", screen);
            screen = Run(phone, "type deviceUidText " + Cottage, "tap addDeviceButton", "until 5000 [panelName] \"Cottage\"");
            Assert.Contains("== DeviceManagementActivity", screen);
            Assert.Contains("device " + Cottage, _server.Read(s => s.PushCommands.ToList()));

            screen = Run(phone, "pick deviceListScreenDevices 2");
            Assert.Contains("[deviceName] \"Cottage\"", screen);
            Assert.Contains("[serialNumber] \"****-****-****-****-**07-2E\"", screen);
            Assert.Contains("row 2: ImageView [checkImage] @check", Run(phone, "tap deviceListButton"));

            screen = Run(phone, "longpick deviceListScreenDevices 0", "type deviceNameText Main house", "tap saveDeviceButton", "until 5000 [panelName] \"Main house\"");
            Assert.Contains("== DeviceManagementActivity", screen);
            Assert.Equal("Main house", _server.Read(s => s.Accounts[Email].Devices.Single(d => d.UId == Home + "0").Nickname));
        }

        [Fact]
        public void DemoAccountKeepsItsPanelsWhenOneIsAddedAndChosen()
        {
            var phone = LogIn("demo", "demo");
            var screen = Run(phone, "tap deviceListButton", "tap deviceListFloatingActionBtn", "type deviceUidText " + Shop,
                "type deviceNameText Shop", "tap addDeviceButton", "until 3000 [panelName] \"Shop\"");
            Assert.Contains("2 rows", screen);
            Assert.Contains("\"AMAX Demo Panel\"", screen);
            Assert.Contains("[deviceName] \"Shop\"", Run(phone, "pick deviceListScreenDevices 1"));
        }

        [Fact]
        public void ConnectionListFollowsTheStoreAndKeepsTheChosenConnection()
        {
            var repository = CertificateRepositoryFactory.CertificateRepository;
            ConnectInfoV2 Record(string name) => new ConnectInfoV2 { PanelName = name, StartDate = DateTime.Now.AddDays(-1), ExpirationDate = DateTime.Now.AddDays(30) };
            var office = repository.Add(Record("Office"));
            var store = repository.Add(Record("Store"));
            var phone = LogIn("demo", "demo");
            Assert.Contains("2 rows", Run(phone, "start ConnectionManagementActivity"));

            repository.Remove(repository.Retrieve(office));
            Assert.Contains("1 rows", Run(phone, "screen"));
            Run(phone, "pick scrnRemoteDevices 0");
            Assert.Equal(store, CertificateRepositoryFactory.GetLastSelectedCertificateId());
            repository.Remove(repository.Retrieve(store));
        }

        [Fact]
        public void UserSettingsKeepTheIdleTimeoutAndTheNotificationChoices()
        {
            var phone = LogIn("demo", "demo");
            var screen = Run(phone, "menu menu_user_settings", "tap idleTimeoutText");
            Assert.Contains("RadioButton [4] (•)", screen);
            screen = Run(phone, "tap 2", "back", "tap alarmEventsCheckBox", "back", "menu menu_user_settings");
            Assert.Contains("[idleTimeoutText] \"2 minutes\"", screen);
            Assert.Contains("[alarmEventsCheckBox] [x]", screen);

            Run(phone, "back", "back", "button positive");
            phone = LogIn();
            screen = Run(phone, "menu menu_user_settings", "tap idleTimeoutText", "tap 1", "back", "tap armingEventsCheckBox", "back");
            Assert.Contains("== DisconnectedActivity", screen);
            var user = AccountManagerFactory.Make(false).GetMobileUser();
            Assert.Equal((1f, EventCategories.AlarmEvent | EventCategories.SystemEvent), (user.IdleTimeoutMinutes, user.EventCategoriesEnabled));
        }

        [Fact]
        public void PushRegisteredOnStartAndTokenRefreshAndKnownPanelsNotified()
        {
            AddToServer(Email, Home, "Home");
            var phone = LogIn();
            WaitFor(() => _server.Read(s => s.PushClients.Count) == 1);
            var screen = Run(phone, Push, Push.Replace("PANEL", "OTHER"), Push.Replace(",event_type=7721", ""));
            Assert.Contains("notification 0: Home: Burglary alarm: point 300 , area 2", screen);
            Assert.DoesNotContain("notification 1", screen);

            screen = Run(phone, "open 0");
            Assert.Contains("[imageView_panelName] \"Home\"", screen);
            Assert.Contains("[imageView_UID] \"****-****-****-****-**01-29\"", screen);
            Assert.Contains("2024 10:20:30", screen);
            Assert.Contains("[eventType] \"Alarm\"", screen);
            Assert.Contains("[imageView_message] \"Burglary alarm: point 300 , area 2 \"", screen);
            Assert.DoesNotContain("notification 0", screen);

            Assert.Contains("== DisconnectedActivity", Run(phone, "back", "token"));
            WaitFor(() => _server.Read(s => s.PushCommands.Count(c => c == "client")) == 2);
        }

        [Fact]
        public void PushOnAFreshInstallMakesTheTables()
        {
            Directory.CreateDirectory(_folder);
            var phone = new Phone();
            _phones.Add(phone);
            Run(phone, Push);
            Assert.Equal(0, AccountManagerFactory.Make(false).GetDeviceCount());
        }

        // The rules those screens rest on.

        [Fact]
        public void PushRegistrationFollowsANewPushServer()
        {
            LogIn().Dispose();
            WaitFor(() => _server.Read(s => s.PushClients.Count) == 1);
            using var other = new AccountServer.Server();
            other.AddUser(Email, Password);
            AccountManagerFactory.AccountServerUri = other.AccountUri;
            AccountManagerFactory.PushServerUri = other.PushUri;
            LogIn();
            WaitFor(() => other.Read(s => s.PushClients.Count) == 1);
        }

        [Fact]
        public void PanelUidsShowGroupedAndConcealed()
        {
            Assert.Equal("****-****-****-****-HIJK", PanelUidOperations.ConcealUid("123456789abcdefghijk".ToFormattedUid()));
            Assert.Equal("****-****-****-****-**01-29", PanelUidOperations.ConcealUid(Home.ToFormattedUid()));
            Assert.Equal("AB-1", PanelUidOperations.ConcealUid("AB-1"));
            Assert.Null(PanelUidOperations.ConcealUid(((string)null).ToFormattedUid()));
        }

        [Fact]
        public void PushMessagesParseIntoPanelEventsAndCategories()
        {
            var message = new PushMessageParser().Parse(Home + ";204;;1EA5CA602C010102");
            Assert.Equal((Home, ProductIds.AmaxLc5000Standard, (int?)null, new DateTime(2024, 3, 5, 10, 20, 30), 1, 300, 2),
                (message.UId, message.ProductId, message.Sequence, message.Timestamp, message.EventId, message.ParamOne, message.ParamTwo));
            Assert.Throws<FormatException>(() => new PushMessageParser().Parse(Home + ";204;5;1EA5"));

            var converter = AccountManagerFactory.MakePushNotificationCategoryConverter();
            Assert.Equal(new[] { EventCategories.Alarm, EventCategories.SystemTroubles, EventCategories.AreaStatusChanges },
                new[] { "7721", "7722", "7723" }.Select(converter.Convert));
            Assert.Throws<NotSupportedException>(() => converter.Convert("7724"));
        }
    }
}
