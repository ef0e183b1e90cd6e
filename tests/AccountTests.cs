using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using AccountManagement.Migration;
using AccountManagement.Validators;
using EncryptionService;
using FluentValidation;
using Ixdalin.Core.Enumerations;
using SQLite;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests that set AccountManagerFactory's settings share this collection, so they never run at once.
    /// </summary>
    [CollectionDefinition("AccountManagerFactory")]
    public class AccountManagerFactoryCollection { }

    [Collection("AccountManagerFactory")]
    public class AccountTests : IDisposable
    {
        private const string Email = "user@example.com", Password = "Passw0rd1";
        private readonly AccountServer.Server _server = new AccountServer.Server();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "acct-" + Guid.NewGuid().ToString("N"));

        public AccountTests()
        {
            AccountManagerFactory.AccountServerUri = _server.AccountUri;
            AccountManagerFactory.PushServerUri = _server.PushUri;
            AccountManagerFactory.DataFolder = _folder;
        }

        public void Dispose()
        {
            _server.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // A UId of 20 characters followed by its two hex checksum characters.
        private static string Uid(string dsn)
        {
            byte crc = 0;
            for (var i = 0; i < 20; i++) crc ^= (byte)(dsn[i] + i + 0xA0);
            return dsn + crc.ToString("X2");
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        private async Task<IAccountManager> LogIn(bool autoLogin = false)
        {
            Migrator.Migrate();
            _server.AddUser(Email, Password);
            var manager = AccountManagerFactory.Make(Email);
            await manager.LoginAsync(new LoginRequest(Email, Password, autoLogin));
            return manager;
        }

        private void RegisterPhone(IAccountManager manager)
        {
            manager.RegisterMobileDeviceThread(new RegisterMobileDeviceRequest
            {
                Registrar = PushNotificationRegistrar.Google, ApplicationIdentifier = "app", MobileDeviceIdentifier = "phone1",
                Language = "en", RegistrarDeviceToken = "fcm-token"
            });
            WaitFor(() => _server.Read(s => s.PushClients.ContainsKey("phone1")));
        }

        [Fact]
        public async Task RegisterThenLogIn()
        {
            Migrator.Migrate();
            var manager = AccountManagerFactory.Make(Email);
            await manager.RegisterAsync(new RegisterUserRequest(Email, Password, new Uri("https://portal.example/")));
            var request = new LoginRequest(Email, Password, false);
            var user = await manager.LoginAsync(request);
            Assert.Equal(Email, user.EmailAddress);
            Assert.True(manager.UserLoggedIn);
            Assert.DoesNotContain(Password, request.ToString());
            var again = await Assert.ThrowsAsync<AccountManagementException>(() => manager.RegisterAsync(new RegisterUserRequest(Email, Password, null)));
            Assert.Equal(ResponseCodes.UserAlreadyRegistered, again.ResponseCode);
        }

        [Fact]
        public async Task WrongPasswordRefusedAndRepeatedFailuresLockTheAccount()
        {
            Migrator.Migrate();
            _server.AddUser(Email, Password);
            var manager = AccountManagerFactory.Make(Email);
            var wrong = await Assert.ThrowsAsync<AccountManagementException>(() => manager.LoginAsync(new LoginRequest(Email, "nope", false)));
            Assert.Equal(ResponseCodes.BadRequest, wrong.ResponseCode);
            Assert.False(manager.UserLoggedIn);

            var locked = await Assert.ThrowsAsync<AccountManagementException>(() => manager.LoginAsync(new LoginRequest(Email, Password, false)));
            Assert.Equal(ResponseCodes.AccountExistsButIsLockedOut, locked.ResponseCode);
            Assert.True(locked.AccountLockedOutUntil > DateTime.Now);

            Thread.Sleep(locked.AccountLockedOutUntil - DateTime.Now + TimeSpan.FromMilliseconds(50));
            var second = await Assert.ThrowsAsync<AccountManagementException>(() => manager.LoginAsync(new LoginRequest(Email, "nope", false)));
            var lockLength = second.AccountLockedOutUntil - DateTime.Now;
            Assert.InRange(lockLength.TotalSeconds, 1.5, 2.1);
            locked = await Assert.ThrowsAsync<AccountManagementException>(() => manager.LoginAsync(new LoginRequest(Email, Password, false)));
            Assert.Equal(ResponseCodes.PasswordMaximumAttemptsReached, locked.ResponseCode);

            Thread.Sleep(second.AccountLockedOutUntil - DateTime.Now + TimeSpan.FromMilliseconds(50));
            await manager.LoginAsync(new LoginRequest(Email, Password, false));
            Assert.Equal(DateTime.MinValue, AccountManagerFactory.MakeLoginFailureRepository().GetAccountUnlockTime());
        }

        [Fact]
        public async Task ResetPassword()
        {
            Migrator.Migrate();
            _server.AddUser(Email, Password);
            await AccountManagerFactory.Make(Email).ResetPasswordAsync(new ResetPasswordRequest(Email, new Uri("https://portal.example/")));
            Assert.Contains((Email, "https://portal.example/"), _server.ResetMails);
            var unknown = await Assert.ThrowsAsync<AccountManagementException>(() =>
                AccountManagerFactory.Make("x@example.com").ResetPasswordAsync(new ResetPasswordRequest("x@example.com", new Uri("https://portal.example/"))));
            Assert.Equal(ResponseCodes.UserNotFound, unknown.ResponseCode);
        }

        [Fact]
        public async Task ChangePassword()
        {
            var manager = await LogIn();
            var refused = await Assert.ThrowsAsync<AccountManagementException>(() => manager.ChangePassswordAsync(new ChangePasswordRequest("wrong1", "NewPass1")));
            Assert.Equal(ResponseCodes.NoAuthority, refused.ResponseCode);
            await manager.ChangePassswordAsync(new ChangePasswordRequest(Password, "NewPass1"));
            await manager.Logout();
            await Assert.ThrowsAsync<AccountManagementException>(() => manager.LoginAsync(new LoginRequest(Email, Password, false)));
            Thread.Sleep(1100);
            await manager.LoginAsync(new LoginRequest(Email, "NewPass1", false));
            Assert.True(manager.UserLoggedIn);
        }

        [Fact]
        public async Task DevicesAddedRenamedRefreshedAndRemoved()
        {
            var manager = await LogIn();
            RegisterPhone(manager);
            var uid = Uid("ABCDEFGHIJKLMNOPQRST");
            var validator = new AddDeviceRequestValidator(new UidChecksumService());
            Assert.False(validator.Validate(new AddDeviceRequest(new Device { UId = uid.Substring(0, 20) + (uid.EndsWith("FF") ? "FE" : "FF"), Name = "Home" })).IsValid);
            var request = new AddDeviceRequest(new Device { UId = uid, Name = "Home" });
            Assert.True(validator.Validate(request).IsValid);

            _server.AddUser("other@example.com", "x");
            _server.Read(s => { s.Accounts["other@example.com"].Devices.Add((uid + "0", "theirs")); return 0; });
            await manager.AddDeviceAsync(request);
            Assert.Equal(uid + "1", _server.Read(s => s.Accounts[Email].Devices.Single().UId));
            Assert.Contains("device " + uid, _server.Read(s => s.PushCommands.ToList()));
            var device = manager.GetUserDevices().Single();
            Assert.Equal(uid, device.UId);
            Assert.Equal(new UidChecksumService().GenerateRemoteControlCode(uid + "1"), device.Mode2Password);
            var twice = await Assert.ThrowsAsync<AccountManagementException>(() => manager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = uid, Name = "x" })));
            Assert.Equal(ResponseCodes.DeviceIdentifierAlreadyExists, twice.ResponseCode);

            device.Name = "Cottage";
            await manager.UpdateDeviceAsync(new UpdateDeviceRequest(device));
            Assert.Equal("Cottage", _server.Read(s => s.Accounts[Email].Devices.Single().Nickname));

            var uid2 = Uid("ZYXWVUTSRQPONMLKJIHG");
            _server.Read(s => { s.Accounts[Email].Devices[0] = (uid + "1", "Renamed"); s.Accounts[Email].Devices.Add((uid2 + "0", "Shop")); return 0; });
            List<Device> updated = null;
            manager.DeviceStoreUpdated += list => updated = list;
            await manager.RefreshDevicesAsync();
            Assert.Equal(new[] { "Renamed", "Shop" }, updated.Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(2, manager.GetDeviceCount());
            Assert.Equal("Shop", manager.RetrieveDeviceByUId(uid2).Name);

            var id = manager.RetrieveDeviceByUId(uid).Id;
            manager.SaveOrUpdateUserText(id, 1, "Anna");
            await manager.RemoveDeviceByUidAsync(new RemoveDeviceRequest(uid));
            Assert.Empty(manager.GetUsers(id));
            Assert.Equal(uid2 + "0", _server.Read(s => s.Accounts[Email].Devices.Single().UId));
            Assert.Null(manager.RetrieveDeviceByUId(uid));
            Assert.Equal(1, manager.GetDeviceCount());

            // A restarted server knows no session: its refusal keeps the cached devices.
            _server.Dispose();
            using var restarted = new AccountServer.Server(_server.Port);
            var refused = await Assert.ThrowsAsync<AccountManagementException>(() => manager.RefreshDevicesAsync());
            Assert.Equal((ResponseCodes.NoAuthority, 1), (refused.ResponseCode, manager.GetDeviceCount()));
        }

        [Fact]
        public async Task MappingSyncSentAfterTheDeviceRegistration()
        {
            var manager = await LogIn();
            RegisterPhone(manager);
            Assert.Equal("Google", _server.Read(s => s.PushClients["phone1"]["os"]));
            var uid = Uid("ABCDEFGHIJKLMNOPQRST");
            await manager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = uid, Name = "Home" }));
            var device = manager.GetUserDevices().Single();
            device.UserAuthenticatedByPanel = true;
            await manager.UpdateDeviceAsync(new UpdateDeviceRequest(device));

            WaitFor(() => _server.Read(s => s.Mappings.TryGetValue("phone1", out var m) && m.ContainsKey(uid + "0")));
            var mapping = _server.Read(s => s.Mappings["phone1"][uid + "0"]);
            Assert.Equal("7721|7722|7723", mapping.EventTypes);
            Assert.Equal("e21zZ30=", mapping.Format);
            var commands = _server.Read(s => s.PushCommands.ToList());
            Assert.True(commands.LastIndexOf("mapsync") < commands.LastIndexOf("mapping " + uid + "0"));
        }

        [Fact]
        public async Task DemoAccountLogsInWithDemoOnlyAndHasItsPanel()
        {
            var demo = AccountManagerFactory.Make("demo");
            var user = await demo.LoginAsync(new LoginRequest("demo", "demo", false));
            Assert.Equal("123456789ABCDEFGHIJK", user.LastPanelUid);
            var panel = demo.GetUserDevices().Single();
            Assert.Equal(ProductIds.Amax4000, panel.ProductId);
            Assert.Equal("AMAX Demo Panel", panel.Name);
            var wrong = await Assert.ThrowsAsync<AccountManagementException>(() => demo.LoginAsync(new LoginRequest("demo", "secret", false)));
            Assert.Equal(ResponseCodes.InvalidUserCredentials, wrong.ResponseCode);
            await Assert.ThrowsAsync<ValidationException>(() => demo.LoginAsync(new LoginRequest(Email, "demo", false)));
        }

        [Fact]
        public async Task StoredUserReadBackAfterANewFactory()
        {
            var manager = await LogIn(autoLogin: true);
            var user = manager.GetMobileUser();
            user.LastPanelUid = "ABCDEFGHIJKLMNOPQRST00";
            user.IdleTimeoutMinutes = 7;
            manager.UpdateMobileUser(user);
            Assert.Throws<AccountManagementException>(() => manager.UpdateMobileUser(new MobileUser { EmailAddress = "x@example.com" }));

            AccountManagerFactory.DataFolder = _folder;
            var again = AccountManagerFactory.Make(false);
            Assert.NotSame(manager, again);
            user = again.GetMobileUser();
            Assert.Equal((Email, Password, true, "ABCDEFGHIJKLMNOPQRST00", 7f),
                (user.EmailAddress, user.AccountPassword, user.AutoLogin, user.LastPanelUid, user.IdleTimeoutMinutes));

            await again.Logout();
            user = AccountManagerFactory.Make(Email).GetMobileUser();
            Assert.Equal(("", false), (user.AccountPassword, user.AutoLogin));
        }

        [Fact]
        public void MigrateCarriesAV1SettingsRowOver()
        {
            Directory.CreateDirectory(_folder);
            var crypto = new RijndaelStringCryptographer(new byte[32], new byte[16]);
            using (var db = new SQLiteConnection(Migrator.UserSettingsDatabaseFullName, true))
            {
                db.Execute("create table MobileUserSettingsV1 (Id integer primary key, EmailAddress varchar, AccountPasswordEncrypted varchar, " +
                           "AutoLogin integer, LastPanelUid varchar, IdleTimeoutMinutes float, EventCategoriesEnabled integer, NotificationSoundUri varchar)");
                db.Execute("insert into MobileUserSettingsV1 values (1, ?, ?, 1, ?, 6, 1, null)", "old@example.com", crypto.Encrypt("OldPass1"), "PANEL");
                db.Execute("create table PanelConnectionV1 (Id integer primary key autoincrement, UId varchar, Name varchar, ProductId integer, " +
                           "UserAuthenticatedByPanel integer, Mode2PasswordEncrypted varchar)");
                db.Execute("insert into PanelConnectionV1 (UId, Name, ProductId, UserAuthenticatedByPanel, Mode2PasswordEncrypted) values (?, ?, 36, 0, ?)",
                    Uid("ABCDEFGHIJKLMNOPQRST") + "0", "Old panel", crypto.Encrypt("1234567890"));
            }

            Migrator.Migrate();
            var manager = AccountManagerFactory.Make("old@example.com");
            var user = manager.GetMobileUser();
            Assert.Equal(("old@example.com", "OldPass1", true, "PANEL", 6f),
                (user.EmailAddress, user.AccountPassword, user.AutoLogin, user.LastPanelUid, user.IdleTimeoutMinutes));
            var panel = manager.GetUserDevices().Single();
            Assert.Equal(("Old panel", ProductIds.Amax4000, "1234567890"), (panel.Name, panel.ProductId, panel.Mode2Password));
            using (var db = new SQLiteConnection(Migrator.UserSettingsDatabaseFullName, true))
                Assert.Empty(db.GetTableInfo("MobileUserSettingsV1"));
        }
    }
}
