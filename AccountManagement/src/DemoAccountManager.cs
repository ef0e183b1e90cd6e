/*
 * In-memory IAccountManager that needs no server: a fixed user, a single preset device and a
 * history list held in fields. Login succeeds for any request that passes
 * DemoLoginRequestValidator and carries the password "demo" in any case. Device add and remove act
 * on the list and raise DeviceStoreUpdated; updates change it silently. History inserts append
 * under a static lock and raise NewHistoryEventsArrived. Registration, password, mapping and
 * entity-text calls do nothing and complete at once, and the entity getters return new empty
 * lists.
 */
using System;
using System.Threading.Tasks;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using AccountManagement.Validators;
using Ixdalin.Core.Enumerations;
using FluentValidation;
using System.Collections.Generic;
using System.Linq;
using ServiceModel.Model;

namespace AccountManagement
{
    public class DemoAccountManager : IAccountManager
    {
        /// <summary>
        /// Static, so every instance shares it; it guards the history list in the Max read and in
        /// the insert.
        /// </summary>
        public static readonly object Locker = new object();

        /// <summary>
        /// Returned by reference from GetMobileUser and Login, so callers mutate this same object.
        /// </summary>
        private readonly MobileUser _currentUser = new MobileUser
        {
            AccountPassword = "demo",
            LastPanelUid = "123456789ABCDEFGHIJK",
            EmailAddress = "demo",
            AutoLogin = false,
            IdleTimeoutMinutes = 10
        };

        private readonly bool _allowsPointsInTwoAreas;

        /// <summary>
        /// The one preset device, Id 1; its UId equals the user's LastPanelUid, so the last-panel
        /// lookup finds it.
        /// </summary>
        private readonly List<Device> _devices = new List<Device>
        {
            new Device(1, "123456789ABCDEFGHIJK", "AMAX Demo Panel", "1234567890", ProductIds.Amax4000, false, null,
                null, null, 0x1, 0x1)
        };

        private readonly List<HistoryEvent> _historyEvents = new List<HistoryEvent>();

        public DemoAccountManager(bool allowsPointsInTwoAreas)
        {
            _allowsPointsInTwoAreas = allowsPointsInTwoAreas;
        }

        public event Action<List<Device>> DeviceStoreUpdated;

        public event Action<List<HistoryEvent>> NewHistoryEventsArrived;

        public void Register(RegisterUserRequest request)
        {
        }
        
        public Task RegisterAsync(RegisterUserRequest request)
        {
            return Task.CompletedTask;
        }

        public void ResetPassword(ResetPasswordRequest request)
        {
        }

        /// <summary>
        /// Explicit interface implementation; the public ResetPasswordAsync below returns
        /// Task&lt;bool&gt; with true instead.
        /// </summary>
        Task IAccountManager.ResetPasswordAsync(ResetPasswordRequest request)
        {
            return Task.CompletedTask;
        }

        public Task ChangePassswordAsync(ChangePasswordRequest request)
        {
            return Task.CompletedTask;
        }

        public Task RegisterMobileDeviceAsync(RegisterMobileDeviceRequest request)
        {
            return Task.CompletedTask;
        }

        public void RegisterMobileDeviceThread(RegisterMobileDeviceRequest request)
        {
        }

        public Task ExecuteAsync(RegisterMobileDeviceRequest request)
        {
            return Task.CompletedTask;
        }

        public Task ExecuteAsync(MapPanelToMobileDeviceRequest request)
        {
            return Task.CompletedTask;
        }

        public Task ExecuteAsync(UnmapPanelFromMobileDeviceRequest request)
        {
            return Task.CompletedTask;
        }

        public Task ExecuteAsync(SyncMappingRequest request)
        {
            return Task.CompletedTask;
        }

        public Task<bool> ResetPasswordAsync(ResetPasswordRequest request)
        {
            return Task.FromResult(true);
        }

        public void ChangePasssword(ChangePasswordRequest request)
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Set only by Login and Logout.
        /// </summary>
        public bool UserLoggedIn { get; private set; }

        public void ClearInMemoryEventCache()
        {
        }

        public MobileUser GetMobileUser()
        {
            return _currentUser;
        }

        /// <summary>
        /// Copies only LastPanelUid and always clears AutoLogin; need2SyncPush and the other
        /// incoming fields are ignored.
        /// </summary>
        public void UpdateMobileUser(MobileUser mobileUser, bool need2SyncPush = false)
        {
            _currentUser.AutoLogin = false;
            _currentUser.LastPanelUid = mobileUser.LastPanelUid;
        }

        public MobileUser Login(LoginRequest request)
        {
            Console.WriteLine("Login request " + request.Email + ":" + request.Password);
            var loginRequestValidator = new DemoLoginRequestValidator();
            // Validation runs before the password check, so a malformed request throws
            // ValidationException rather than AccountManagementException.
            var validationResult = loginRequestValidator.Validate(request);
            if (!validationResult.IsValid)
                throw new ValidationException("Validation error in Login", validationResult.Errors);
            // Lowercasing makes the check case-insensitive: "Demo" and "DEMO" are both accepted.
            if (request.Password.ToLower() != "demo")
                throw new AccountManagementException(ResponseCodes.InvalidUserCredentials,
                    "Invalid credentials, use password of 'demo'");
            UserLoggedIn = true;
            return GetMobileUser();
        }

        public Task<MobileUser> LoginAsync(LoginRequest request)
        {
            // Runs synchronously; a failed login throws to the caller instead of being placed in
            // the returned task.
            return Task.FromResult(Login(request));
        }

        public Task Logout()
        {
            UserLoggedIn = false;
            return Task.CompletedTask;
        }

        public Task RefreshDevicesAsync()
        {
            RefreshDevices();
            return Task.CompletedTask;
        }

        public void RefreshDevices()
        {
            // Handlers get a copy, so changing it does not touch the stored list.
            DeviceStoreUpdated?.Invoke(new List<Device>(_devices));
        }
        
        public List<Device> GetUserDevices()
        {
            // Returns the stored list itself, unlike the copies passed to events.
            return _devices;
        }

        public int GetDeviceCount()
        {
            return _devices.Count;
        }

        public Device RetrieveDeviceByUId(string uIdAndChecksum)
        {
            // Exact, case-sensitive match on UId; null when none matches.
            return _devices.FirstOrDefault(x => x.UId == uIdAndChecksum);
        }

        public void AddDevice(Device device)
        {
            // No duplicate check: adding the same UId twice keeps both entries.
            _devices.Add(device);
            DeviceStoreUpdated?.Invoke(new List<Device>(_devices));
        }

        public Task AddDeviceAsync(AddDeviceRequest request)
        {
            AddDevice(request.Device);
            return Task.CompletedTask;
        }

        public Task AddDeviceAsync(Device device)
        {
            AddDevice(device);
            return Task.CompletedTask;
        }

        public void UpdateDevice(Device device)
        {
            // SingleOrDefault throws if two stored devices share the Id; no match leaves the list
            // unchanged and raises no event.
            var dev = _devices.SingleOrDefault(x => x.Id == device.Id);
            {
                if (dev != null)
                {
                    dev.Name = device.Name;
                    // ProductId is forced to Amax4000 whatever the incoming device carries.
                    dev.ProductId = ProductIds.Amax4000;
                }
            }
        }

        public Task UpdateDeviceAsync(UpdateDeviceRequest request)
        {
            UpdateDevice(request.Device);
            return Task.CompletedTask;
        }

        public Task UpdateDeviceAsync(Device device)
        {
            UpdateDevice(device);
            return Task.CompletedTask;
        }

        public void UpdateDeviceTokenData(UpdateDeviceRequest request)
        {
            UpdateDevice(request.Device);
        }

        public void RemoveDeviceByUid(string uId)
        {
            var dev = _devices.FirstOrDefault(x => x.UId == uId);
            if (dev != null)
            {
                _devices.Remove(dev);
                // Passes the stored list itself, not a copy as AddDevice and RefreshDevices do.
                DeviceStoreUpdated?.Invoke(_devices);
            }
        }

        public Task RemoveDeviceByUidAsync(RemoveDeviceRequest request)
        {
            RemoveDeviceByUid(request.UId);
            return Task.CompletedTask;
        }

        public List<Area> GetAreas(int deviceId)
        {
            // The area, user, door, output and point getters each return a fresh empty list.
            return new List<Area>();
        }

        public List<User> GetUsers(int deviceId)
        {
            return new List<User>();
        }

        public List<Door> GetDoors(int deviceId)
        {
            return new List<Door>();
        }

        public List<Output> GetOutputs(int deviceId)
        {
            return new List<Output>();
        }

        public List<Point> GetPoints(int deviceId)
        {
            return new List<Point>();
        }

        public List<HistoryEvent> GetCachedHistoryEvents()
        {
            return _historyEvents;
        }

        public int GetLastestHistoryEventNumber(int deviceId)
        {
            lock (Locker)
            {
                try
                {
                    // Max throws on an empty list; the catch turns that, and any other exception,
                    // into 0. deviceId is not used, so the result spans all stored events.
                    return _historyEvents.Max(x => x.EventNumber);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The SaveOrUpdate methods keep nothing, so texts set here never show up in the getters
        /// above.
        /// </summary>
        public void SaveOrUpdateAreaText(int deviceId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdateUserText(int deviceId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdateDoorText(int deviceId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdateOutputText(int deviceId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdatePointText(int deviceId, int entityNumber, string text)
        {
        }

        public void SaveOrUpdatePointArea(int deviceId, int entityNumber, int newAreaNumber)
        {
        }

        public void InsertHistoryEvents(int deviceId, List<HistoryEvent> historyEvents)
        {
            lock (Locker)
            {
                // The event is raised inside the lock with only the newly inserted events, so
                // handlers run while other threads wait on Locker.
                _historyEvents.AddRange(historyEvents);
                NewHistoryEventsArrived?.Invoke(historyEvents);
            }
        }
    }
}
