using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Migration;
using Android.Host;
using AndroidRSC.Activities;
using Mode2Panel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app's panel screens (AndroidRSC) as a user drives them through the phone host's lines, begun
    /// behind the licence check: the demo panel (demo/demo), and the stand-in Mode2 panel reached
    /// over the peer-to-peer stand-in for a real account on the account stand-in.
    /// </summary>
    [Collection("AccountManagerFactory")]
    public class PanelScreenTests : IDisposable
    {
        private const string Email = "owner@example.com", Password = "Passw0rd1", Owner = "2580";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PanelScreenTests-" + Guid.NewGuid().ToString("N"));
        private readonly AccountServer.Server _account = new AccountServer.Server();
        private readonly PanelState _state = PanelState.Sample();
        private PanelServer _panel;
        private Phone _phone;
        private string _uid;

        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetEnv(string name, string value, int overwrite);

        public PanelScreenTests()
        {
            AccountManagerFactory.AccountServerUri = _account.AccountUri;
            AccountManagerFactory.PushServerUri = _account.PushUri;
            AccountManagerFactory.DataFolder = _folder;
        }

        public void Dispose()
        {
            _phone?.Dispose();
            _panel?.Dispose();
            _account.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>Runs host lines; a line the host cannot do fails the test. Returns the last screen.</summary>
        private string Run(params string[] lines)
        {
            var screen = "";
            foreach (var line in lines)
            {
                screen = _phone.Run(line);
                // The login progress closes a moment after the home screen opens.
                for (var i = 0; i < 30 && screen.StartsWith("?? no view") && screen.Contains("a dialog is on top") && !screen.Contains("-- dialog"); i++)
                {
                    Thread.Sleep(100);
                    screen = _phone.Run(line);
                }
                Assert.False(screen.StartsWith("??"), line + "\n" + screen);
                Assert.Null(_phone.Crash);
            }
            return screen;
        }

        private void Login(string email, string password)
        {
            _phone = new Phone();
            _phone.Start((LoginActivity)RuntimeHelpers.GetUninitializedObject(typeof(LoginActivity)));
            Run($"type accountEmailAddress {email}", $"type accountPassword {password}", "tap loginButton", "until 5000 == DisconnectedActivity");
        }

        private string ConnectDemo()
        {
            Login("demo", "demo");
            return Run("type userPin 1234", "tap connectButton", "until 20000 == ConnectedActivity: Security");
        }

        /// <summary>The account with the panel's UId, the panel listening, then login and the panel chosen.</summary>
        private void LoginMode2()
        {
            Migrator.Migrate();
            _account.AddUser(Email, Password);
            var manager = AccountManagerFactory.Make(Email);
            manager.LoginAsync(new LoginRequest(Email, Password, false)).Wait();
            manager.RegisterMobileDeviceThread(new RegisterMobileDeviceRequest
            {
                Registrar = PushNotificationRegistrar.Google, ApplicationIdentifier = "app", MobileDeviceIdentifier = "phone1",
                Language = "en", RegistrarDeviceToken = "fcm-token"
            });
            for (var i = 0; i < 100 && !_account.Read(s => s.PushClients.ContainsKey("phone1")); i++) Thread.Sleep(50);
            byte crc = 0;
            var dsn = "PANELSCREEN" + Guid.NewGuid().ToString("N").Substring(0, 9).ToUpper();
            for (var i = 0; i < 20; i++) crc ^= (byte)(dsn[i] + i + 0xA0);
            _uid = dsn + crc.ToString("X2");
            manager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = _uid, Name = "Home" })).Wait();
            _state.ConnectionPasscode = manager.RetrieveDeviceByUId(_uid).Mode2Password;
            PanelUp();
            Login(Email, Password);
            Run("tap deviceListButton", "pick deviceListScreenDevices 0");
        }

        private void PanelUp()
        {
            _panel = new PanelServer(_state);
            SetEnv("P2P_STANDIN_PANELS", _uid + "=127.0.0.1:" + _panel.Port, 1);
        }

        /// <summary>Connected to the Mode2 panel, its names read.</summary>
        private string ConnectMode2(string passcode = Owner)
        {
            LoginMode2();
            Run($"type userPin {passcode}", "tap connectButton", "until 10000 == ConnectedActivity: Security");
            return Run("tap btnAdvanced", "until 5000 House", "back");
        }

        private T Panel<T>(Func<PanelState, T> read)
        {
            lock (_state) return read(_state);
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact]
        public void DemoConnectShowsTheProgressTextsInOrderThenTheSecurityScreen()
        {
            Login("demo", "demo");
            Run("type userPin 1234", "tap connectButton", "until 5000 Authenticating user...", "until 5000 Retrieving system data...",
                "until 5000 Retrieving user rights...");
            var screen = Run("until 10000 == ConnectedActivity: Security");
            Assert.Contains("[txtStatus] \"Armed\"", screen);
            Assert.Contains("[txtReadyStatus] \"Armed with faults\"", screen);
            Assert.Contains("[btnViewDetails] \"View details (2 faults)\"", screen);

            screen = Run("wait 500", "back");
            Assert.Contains("== DisconnectedActivity", screen);
            Assert.DoesNotContain("-- dialog", screen);
            Assert.Contains("[userPin] \"\"", screen);
        }

        [Fact]
        public void Mode2WrongPasscodeClearsThePinAndRepeatedFailuresLockThePanelOut()
        {
            LoginMode2();
            for (var i = 0; i < 2; i++)
            {
                var screen = Run("type userPin 9999", "tap connectButton", "until 10000 Connection failed");
                Assert.Contains("The passcode is not correct.", screen);
                Assert.Contains("[userPin] \"\"", screen);
                Run("button positive");
            }

            var locked = Run("type userPin 2580", "tap connectButton", "until 10000 -- dialog \"Locked out\"");
            Assert.Contains("-- dialog \"Locked out\"\n", locked);
            Assert.Contains("Too many wrong passcodes. Wait 5 minutes.", locked);
            Assert.Contains("[positive] OK (disabled)", locked);
            Assert.Contains("(the dialog cannot be cancelled)", _phone.Run("back"));
            var progress = int.Parse(locked.Split("progress ")[1].Split('/')[0]);
            Thread.Sleep(2200);
            Assert.True(int.Parse(Run("screen").Split("progress ")[1].Split('/')[0]) >= progress + 1);
            Assert.Equal(2, Panel(s => s.FailedLogins));
        }

        [Fact]
        public void Mode2LostConnectionShowsTheAlertAtHome()
        {
            ConnectMode2();
            _panel.Dispose();
            // The app learns it at its next exchange with the panel.
            var screen = Run("tap toolbar", "pick navigationDrawer 2", "until 10000 Connection lost");
            Assert.Contains("== DisconnectedActivity", screen);
            Assert.Contains("The connection to the panel was lost.", screen);
            Assert.Equal(1, _phone.Activities.Count(a => a is DisconnectedActivity));
            Assert.DoesNotContain(_phone.Activities, a => a is ConnectedActivity);
        }

        [Fact]
        public void Mode2SecurityArmsAwayStayOneStayTwoAndDisarmsThroughTheOptions()
        {
            var screen = ConnectMode2();
            Assert.Contains("[txtStatus] \"Disarmed\"", screen);
            Assert.Contains("[txtReadyStatus] \"Ready to arm\"", screen);
            screen = Run("tap security_area_arm");
            Assert.Contains("row 0: TextView \"Arm away\"\n    row 1: TextView \"Stay arm 1\"\n    row 2: TextView \"Stay arm 2\"\n    row 3: TextView \"Reset sensors\"\n    row 4: TextView \"Cancel\"", screen);

            screen = Run("pick optionsList 0", "until 5000 [txtStatus] \"Armed\"");
            Assert.Equal((2, 2), Panel(s => (s.Areas[1].State, s.Areas[2].State)));
            Assert.Contains("row 0: TextView \"Disarm\"\n    row 1: TextView \"Cancel\"", Run("tap security_area_arm"));
            Run("pick optionsList 0", "until 5000 Ready to arm");
            Assert.Equal((1, 1), Panel(s => (s.Areas[1].State, s.Areas[2].State)));

            // The owner may stay arm the house only: the system is then partly armed.
            foreach (var (row, state) in new[] { (1, 3), (2, 4) })
            {
                Run("tap security_area_arm", $"pick optionsList {row}", "until 5000 [txtStatus] \"Partially armed\"");
                Assert.Equal((state, 1), Panel(s => (s.Areas[1].State, s.Areas[2].State)));
                Run("tap security_area_arm", "pick optionsList 0", "until 5000 [txtStatus] \"Disarmed\"");
            }
            Assert.Equal(1, Panel(s => s.Areas[1].State));
        }

        [Fact]
        public void Mode2SecurityListsTheFaultsResetsSensorsAndRaisesPanicAfterItsConfirmation()
        {
            lock (_state) _state.Trip(2);
            var screen = ConnectMode2();
            Assert.Contains("[txtReadyStatus] \"Not ready\"", screen);
            screen = Run("tap btnViewDetails");
            Assert.Contains("-- dialog \"Faults\"\n  ListView 2 rows\n    row 0: TextView [fault_heading_name] \"Area 1\"\n    row 1: TextView [device_number] \"2\" TextView [device_name] \"Hall\"", screen);

            screen = Run("button positive", "tap security_area_arm", "pick optionsList 3", "until 5000 Ready to arm");
            Assert.DoesNotContain("btnViewDetails", screen);
            Assert.False(Panel(s => s.Points[2].Faulted));

            screen = Run("tap button_panicalarm");
            Assert.Contains("-- dialog \"Are you sure you want to initiate Panic alarm?\"", screen);
            Run("button negative");
            Assert.Equal(0, Panel(s => s.Areas[1].Alarms));
            if (!Run("tap button_panicalarm", "button positive").Contains("toast: Success")) Run("until 5000 toast: Success");
            WaitFor(() => Panel(s => s.Areas[1].Alarms & 0x0080) != 0);
        }

        [Fact]
        public void Mode2AreasShowTheirStatesAndArmAndDisarmOneAreaThroughItsDialog()
        {
            lock (_state) _state.Areas[1].State = 2;
            ConnectMode2();
            var screen = Run("tap btnAdvanced");
            Assert.Contains("row 0: TextView [areaNumberTextView] \"1\" TextView [areaNameTextView] \"House\" TextView [areaStateTextView] \"Fully armed\"", screen);
            Assert.Contains("row 1: TextView [areaNumberTextView] \"2\" TextView [areaNameTextView] \"Garage\" TextView [areaStateTextView] \"Disarmed\"", screen);

            Assert.Contains("-- dialog \"House\"\n  ListView [optionsList] 2 rows\n    row 0: TextView \"Disarm\"\n    row 1: TextView \"Dismiss\"", Run("pick ListView_Areas 0"));
            Run("pick optionsList 1");
            // Stay arming is the house's only, so the garage's stay options are shown but not enabled.
            screen = Run("pick ListView_Areas 1");
            Assert.Contains("row 0: TextView \"Arm away\"\n    row 1: TextView \"Stay arm 1\" (disabled)\n    row 2: TextView \"Stay arm 2\" (disabled)\n    row 3: TextView \"Dismiss\"", screen);
            Run("pick optionsList 1");
            Assert.Contains("-- dialog \"Garage\"", Run("screen"));
            screen = Run("pick optionsList 0", "until 5000 \"Garage\" TextView [areaStateTextView] \"Fully armed\"");
            Assert.Equal(2, Panel(s => s.Areas[2].State));
            Run("pick ListView_Areas 1", "pick optionsList 0", "until 5000 \"Garage\" TextView [areaStateTextView] \"Disarmed\"");
            Assert.Equal((2, 1), Panel(s => (s.Areas[1].State, s.Areas[2].State)));

            // After the list was redrawn, the row's points link opens the points of that area, once.
            screen = Run("tap area_detail_link#1");
            Assert.Contains("== ConnectedActivity: Garage", screen);
            Assert.Contains("\"Garage door\"", screen);
            Assert.Contains("== ConnectedActivity: Areas", Run("back"));
            Assert.Contains("== ConnectedActivity: Security", Run("back"));
        }

        [Fact]
        public void Mode2PointsFilterAndBypassUnbypassAndIsolateAsTheRightsAllow()
        {
            lock (_state) _state.Points[1].Bypassed = _state.Points[2].Bypassed = true;
            ConnectMode2();
            var screen = Run("tap btnAdvanced", "tap area_detail_link#0", "until 5000 \"Hall\" TextView [zoneStateTextView] \"Bypassed\"");
            Assert.Contains("ListView [zones_listview] 4 rows", screen);
            Assert.Contains("ListView [zones_listview] 2 rows\n      row 0: TextView [zoneNumberTextView] \"3\" TextView [zoneNameTextView] \"Kitchen\"", Run("pick spinner 1"));
            screen = Run("pick spinner 2");
            Assert.Contains("ListView [zones_listview] 2 rows\n      row 0: TextView [zoneNumberTextView] \"1\" TextView [zoneNameTextView] \"Front door\" TextView [zoneStateTextView] \"Bypassed\"", screen);
            Run("pick spinner 0");

            // The owner may bypass every point, unbypass points 2 and 3, isolate 5 and 6.
            Assert.Contains("row 0: TextView \"Unbypass\" (disabled)\n    row 1: TextView \"Isolate\" (disabled)\n    row 2: TextView \"Cancel\"", Run("pick zones_listview 0"));
            Run("pick optionsList 0", "back");
            Assert.True(Panel(s => s.Points[1].Bypassed));
            Assert.Contains("row 0: TextView \"Unbypass\"\n", Run("pick zones_listview 1"));
            Run("pick optionsList 0");
            WaitFor(() => !Panel(s => s.Points[2].Bypassed));
            Assert.Contains("row 0: TextView \"Bypass\"\n", Run("pick zones_listview 2"));
            Run("pick optionsList 0");
            WaitFor(() => Panel(s => s.Points[3].Bypassed));

            Run("back", "tap area_detail_link#1", "until 5000 Workshop");
            Assert.Contains("row 0: TextView \"Bypass\"\n    row 1: TextView \"Isolate\"\n", Run("pick zones_listview 0"));
            Run("pick optionsList 1");
            WaitFor(() => Panel(s => s.Points[5].Isolated));
        }

        [Fact]
        public void Mode2PointsOfAnArmedAreaOfferNoAction()
        {
            lock (_state) _state.Areas[2].State = 2;
            ConnectMode2();
            var screen = Run("tap btnAdvanced", "tap area_detail_link#1", "until 5000 Workshop", "pick zones_listview 0");
            Assert.Contains("row 0: TextView \"Bypass\" (disabled)\n    row 1: TextView \"Isolate\" (disabled)\n    row 2: TextView \"Cancel\"", screen);
        }

        [Fact]
        public void Mode2SystemInformationAndSendingThePhonesDateAndTime()
        {
            lock (_state) _state.ClockOffset = TimeSpan.FromHours(-5);
            ConnectMode2();
            var screen = Run("tap toolbar", "pick navigationDrawer 3");
            Assert.Contains("== ConnectedActivity: System info", screen);
            Assert.Contains("Firmware       3.10.02\nAC power       OK\nBattery        Normal", screen);
            Assert.Contains("Areas          2\nPoints         6", screen);
            Assert.Contains("-- dialog \"Confirm\"\n  Do you want to set panel time?", Run("tap SendDateTime_button"));
            Run("button negative");
            Assert.Equal(TimeSpan.FromHours(-5), Panel(s => s.ClockOffset));
            Run("tap SendDateTime_button", "button positive");
            WaitFor(() => Math.Abs(Panel(s => s.ClockOffset).TotalMinutes) < 1.5);
        }

        [Fact]
        public void Mode2HistoryFromThePanelsLogByDayNewestFirst()
        {
            lock (_state)
            {
                _state.ClockOffset = TimeSpan.FromDays(-2);
                _state.AddEvent(57, 1, 1);
                _state.ClockOffset = TimeSpan.Zero;
                _state.AddEvent(60, 1, 1);
            }
            ConnectMode2();
            var screen = Run("tap toolbar", "pick navigationDrawer 2", "until 5000 ListView [history_listview] 4 rows");
            var today = DateTime.Now;
            Assert.Contains($"row 0: TextView [fault_heading_name] \"{today:D}\"", screen);
            Assert.Contains("row 1: TextView [historyTime] \"", screen);
            Assert.Contains("TextView [historyMessage] \"Remote disarm, area 1 House, by user 1 \"", screen);
            Assert.Contains($"row 2: TextView [fault_heading_name] \"{today.AddDays(-2):D}\"", screen);
            Assert.Contains("row 3: TextView [historyTime]", screen);
            Assert.Contains("\"Remote away arm, area 1 House, by user 1 \"", screen);
        }

        [Fact]
        public void Mode2DisconnectShowsTheElapsedTimeAndGoesHomeAboutInTheSession()
        {
            ConnectMode2();
            var screen = Run("tap toolbar", "pick navigationDrawer 4");
            Assert.Contains("== ConnectedActivity: About", screen);
            Assert.Contains("[TextView_About_Version] \"Version 1.0 (build 1)\"", screen);
            Assert.Contains("[TextView_About_Legal] \"Alarm panel remote control", screen);

            screen = Run("tap toolbar", "pick navigationDrawer 5");
            Assert.Matches("\\[TextView_ElapsedTime\\] \"00:0[0-9]\"", screen);
            var elapsed = screen.Split("[TextView_ElapsedTime] \"")[1].Substring(0, 5);
            Assert.DoesNotContain($"\"{elapsed}\"", Run("wait 1100", "screen"));
            screen = Run("tap Button_Settings");
            Assert.Contains("== DisconnectedActivity", screen);
            Assert.DoesNotContain("-- dialog", screen);
            Assert.DoesNotContain(_phone.Activities, a => a is ConnectedActivity);

            // A new session from the same home screen.
            Assert.Contains("== ConnectedActivity: Security", Run("type userPin 2580", "tap connectButton", "until 10000 == ConnectedActivity"));
            Assert.Equal(2, Panel(s => s.Logins));
        }

        [Fact]
        public void DemoSessionEndsItselfAfterTheIdleTimeEvenWhileThePointsRedraw()
        {
            Login("demo", "demo");
            AccountManagerFactory.Make("demo").GetMobileUser().IdleTimeoutMinutes = 0.1f;
            Run("type userPin 1234", "tap connectButton", "until 20000 == ConnectedActivity: Security", "tap btnAdvanced", "tap area_detail_link#0");
            var start = DateTime.Now;
            var screen = Run("until 12000 Connection lost");
            Assert.True(DateTime.Now - start > TimeSpan.FromSeconds(4));
            Assert.Contains("== DisconnectedActivity", screen);
            Assert.Contains("The connection to the panel was lost.", screen);
        }

        [Fact]
        public void DemoPointsFilterByStateAndIsolateThenUnisolateOnceTheAreaIsDisarmed()
        {
            ConnectDemo();
            // An armed area offers disarm.
            var screen = Run("tap btnAdvanced", "pick ListView_Areas 0");
            Assert.Contains("-- dialog \"Ground Floor\"\n  ListView [optionsList] 2 rows\n    row 0: TextView \"Disarm\"", screen);
            Run("pick optionsList 0", "until 8000 \"Ground Floor\" TextView [areaStateTextView] \"Disarmed\"", "tap area_detail_link#0");
            Assert.Contains("ListView [zones_listview] 2 rows\n      row 0: TextView [zoneNumberTextView] \"4\" TextView [zoneNameTextView] \"Water Heater\" TextView [zoneStateTextView] \"Supervisory\"", Run("pick spinner 2"));
            Assert.Contains("ListView [zones_listview] 94 rows\n      row 0: TextView [zoneNumberTextView] \"1\" TextView [zoneNameTextView] \"Front Window\" TextView [zoneStateTextView] \"Normal\"", Run("pick spinner 1"));
            Assert.Contains("row 0: TextView \"Bypass\"\n    row 1: TextView \"Isolate\"\n", Run("pick zones_listview 0"));
            Run("pick optionsList 1", "pick spinner 0", "until 8000 \"Front Window\" TextView [zoneStateTextView] \"Isolated\"");
            Assert.Contains("row 0: TextView \"Unisolate\"\n    row 1: TextView \"Bypass\"\n", Run("pick zones_listview 0"));
            Run("pick optionsList 0", "until 8000 \"Front Window\" TextView [zoneStateTextView] \"Normal\"");
        }

        [Fact]
        public void FailedAttemptsLeaveNoHandlerBehindSoEachAttemptShowsOneOutcome()
        {
            LoginMode2();
            _panel.Dispose();
            for (var i = 0; i < 2; i++)
            {
                var screen = Run("type userPin 2580", "tap connectButton", "until 10000 Connection failed");
                Assert.Contains("-- dialog \"Connection failed\"\n  Unable to connect to the panel.", screen);
                Run("button positive");
            }

            PanelUp();
            Run("type userPin 2580", "tap connectButton", "until 10000 == ConnectedActivity: Security", "wait 500");
            Assert.Single(_phone.Activities.OfType<ConnectedActivity>());
        }
    }
}
