/*
 * Declares the account-management contract: user registration, login and passwords, the user's
 * device list, per-device entity lists with editable text, and storage of history events. Devices
 * are added, updated and removed through async calls, and two events report device-store changes
 * and newly arrived history events. Two small enums sit alongside it: entity kinds and
 * device-store update actions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AccountManagement.Dtos;
using ServiceModel.Model;

namespace AccountManagement
{
    /// <summary>
    /// Only 0 and 2 are defined, so casting 1 gives an EntityTypes value with no name.
    /// </summary>
    [Obsolete("Obsolete after version 4 of database")]
    public enum EntityTypes
    {
        Area = 0,
        Output = 2
    }

    public enum DeviceStoreUpdateAction
    {
        Add,
        Delete,
        Update
    }

    public interface IAccountManager
    {
        Task RegisterAsync(RegisterUserRequest request);
        Task ResetPasswordAsync(ResetPasswordRequest request);
        Task ChangePassswordAsync(ChangePasswordRequest request);
        Task RegisterMobileDeviceAsync(RegisterMobileDeviceRequest request);
		/// <summary>
		/// This is a non-async counterpart of RegisterMobileDeviceAsync that takes the same request
		/// and returns nothing to await.
		/// </summary>
		void RegisterMobileDeviceThread(RegisterMobileDeviceRequest request);
		MobileUser GetMobileUser();
		/// <summary>
		/// need2SyncPush defaults to false, so callers that leave it out do not ask for a push
		/// sync.
		/// </summary>
		void UpdateMobileUser(MobileUser mobileUser, bool need2SyncPush = false);
        Task<MobileUser> LoginAsync(LoginRequest request);
        Task Logout();
        Task RefreshDevicesAsync();
        bool UserLoggedIn { get; }

		List<Device> GetUserDevices();
		int GetDeviceCount();
        /// <summary>
        /// Takes the UID and checksum as one string, the same form that
        /// IUidChecksumService.Validate accepts.
        /// </summary>
        Device RetrieveDeviceByUId(string uIdAndChecksum);
        Task AddDeviceAsync(AddDeviceRequest request);
        Task UpdateDeviceAsync(UpdateDeviceRequest request);
		void UpdateDeviceTokenData(UpdateDeviceRequest request);
        Task RemoveDeviceByUidAsync(RemoveDeviceRequest request);

        List<Area> GetAreas(int deviceId);
        List<User> GetUsers(int deviceId);
        List<Door> GetDoors(int deviceId);
        List<Output> GetOutputs(int deviceId);
        List<Point> GetPoints(int deviceId);
        List<HistoryEvent> GetCachedHistoryEvents();
        int GetLastestHistoryEventNumber(int deviceId);

        event Action<List<Device>> DeviceStoreUpdated;
        event Action<List<HistoryEvent>> NewHistoryEventsArrived;

		void SaveOrUpdateAreaText(int deviceId, int entityNumber, string text);
        void SaveOrUpdateUserText(int deviceId, int entityNumber, string text);
        void SaveOrUpdateDoorText(int connectInfoId, int entityNumber, string text);
        void SaveOrUpdateOutputText(int deviceId, int entityNumber, string text);
        void SaveOrUpdatePointText(int deviceId, int entityNumber, string text);
		void SaveOrUpdatePointArea(int deviceId, int entityNumber, int newAreaNumber);
        void InsertHistoryEvents(int deviceId, List<HistoryEvent> historyEvents);
        void ClearInMemoryEventCache();
    }
}
