/*
 * Manages one mobile user's account against a REST service and keeps a local SQLite cache of the
 * user's panels, with their area, door, output, point and user texts. It also keeps push
 * notification mappings in step with that cache. Login checks a lockout time, opens the REST
 * session, stores the user in the single settings row with Id 1, sets UserLoggedIn and then
 * refreshes devices. RefreshDevicesAsync pulls the server's device list, inserts, renames or
 * deletes cached panels, prunes rows sharing a UID key, rebuilds push mappings and raises
 * DeviceStoreUpdated; the add, update and remove calls change the server first and end with that
 * refresh. History events live only in an in-memory list, not in the database.
 */
using System.Net;
using Ixdalin.Core.Enumerations;
using AccountManagement.AutoMapping;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using SQLite;
using ServiceModel;
using ServiceModel.Enumerations;
using ServiceModel.Model;
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace AccountManagement
{
    public class TutkAccountManager : IAccountManager
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static readonly log4net.ILog PnsLog = log4net.LogManager.GetLogger("RSC_PnsLog");
        /// <summary>
        /// Chooses the branch in SaveOrUpdatePointArea: true lets a point carry a primary area 1
        /// and a secondary area 2, false keeps each point in a single area.
        /// </summary>
        private readonly bool _allowsPointsInTwoAreas;
        /// <summary>
        /// One connection is shared by all methods. MobileUserSettings is used as a single row with
        /// Id 1, and PanelConnection.Id is the DeviceId that the Area, Door, Output, Point and User
        /// rows refer to.
        /// </summary>
        private readonly SQLiteConnection _db;
		private readonly RestService _restService;
		private readonly IUidChecksumService _uidChecksumService;
		/// <summary>
		/// History cache held only in memory; it grows through InsertHistoryEvents and empties only
		/// through ClearInMemoryEventCache.
		/// </summary>
		private List<EventLog> _eventLogs = new List<EventLog>();
		private readonly IPushNotificationService _pushNotificationService;
        private ProductIds _panelProductId;
        /// <summary>
        /// Sent as Interval on every panel-to-mobile-device mapping request.
        /// </summary>
        private const int PushInterval = 0;
        /// <summary>
        /// Per-instance guard so only one RegisterMobileDeviceThread call runs at a time on this
        /// manager.
        /// </summary>
        private readonly SemaphoreSlim reg_semaphore = new SemaphoreSlim(1,1);
        /// <summary>
        /// Static, so the guard spans every instance: while any manager runs RefreshDevicesAsync,
        /// calls on all the others return at once.
        /// </summary>
        private static readonly SemaphoreSlim dev_semaphore = new SemaphoreSlim(1,1);

        public event Action<List<Device>> DeviceStoreUpdated;
        public event Action<List<HistoryEvent>> NewHistoryEventsArrived;

        /// <summary>
        /// Set true by LoginAsync just before its first device refresh and false by Logout after
        /// the session ends; RegisterMobileDeviceThread polls it.
        /// </summary>
        public bool UserLoggedIn
        {
            get;
            private set;
        }

        /// <summary>
        /// Rejects a null, empty or whitespace baseUri before the database is opened. The URI is
        /// trimmed before it reaches RestService, and a null proxy leaves the service's own default
        /// in place.
        /// </summary>
        public TutkAccountManager(string baseUri, string pathToDatabase, bool allowsPointsInTwoAreas, IWebProxy webProxy)
        {
            _allowsPointsInTwoAreas = allowsPointsInTwoAreas;
			Logger.Info("Constructing TutkAccountManager");

            if (string.IsNullOrWhiteSpace(baseUri))
            {
                throw new ArgumentNullException("baseUri");
            }

            _db = new SQLiteConnection(pathToDatabase, true);
            _restService = new RestService(baseUri.Trim());

            if (webProxy != null) _restService.WebProxy = webProxy;

			_uidChecksumService = new UidChecksumService();
			_pushNotificationService = AccountManagerFactory.MakePushMNotificationService();
        }

        /// <summary>
        /// A failed response code is translated by UserResponseMapper into ResponseCodes and raised
        /// as AccountManagementException with the server message; success returns nothing.
        /// </summary>
        public async Task RegisterAsync(RegisterUserRequest request)
        {
            var response = await _restService.ExecuteAsync<RegisterUserRestResponse>(request);

            if (response.TutkResponseCode.IsError)
            {
                var code = UserResponseMapper.Map(response.TutkResponseCode.ResponseCode);
                Logger.Info($"Register User Failed: Code:, {code} - {response.Message}");
                throw new AccountManagementException(code, response.Message);
            }
        }


        public async Task ResetPasswordAsync(ResetPasswordRequest request)
        {
            var response = await _restService.ExecuteAsync<ResetPasswordRestResponse>(request);

            if (response.TutkResponseCode.IsError)
            {
                var code = UserResponseMapper.Map(response.TutkResponseCode.ResponseCode);
                Logger.Info($"Reset User Password Failed: Code:, {code} - {response.Message}");
                // Unlike the register and change calls, the exception message carries the raw
                // server code beside the server text.
                throw new AccountManagementException(code, $" {response.TutkResponseCode.ResponseCode} ** {response.Message} ");
            }
        }

        public async Task ChangePassswordAsync(ChangePasswordRequest request)
        {
            var response = await _restService.ExecuteAsync<ChangePasswordRestResponse>(request);

            if (response.TutkResponseCode.IsError)
            {
                var code = UserResponseMapper.Map(response.TutkResponseCode.ResponseCode);
                Logger.Info($"Change User Password Failed: Code:, {code} - {response.Message}");
                throw new AccountManagementException(code, response.Message);
            }
        }

        /// <summary>
        /// Wait(0) tries the guard without blocking, so a second call while one is pending logs and
        /// returns. The call holding the guard blocks its thread in 100 ms steps until UserLoggedIn
        /// turns true, then sends the request. Any exception is logged and swallowed, and finally
        /// releases the guard on every path once it was taken.
        /// </summary>
        public async void RegisterMobileDeviceThread(RegisterMobileDeviceRequest request)
		{
            if (!reg_semaphore.Wait(0))
            {
                Logger.Info($"RegisterMobileDeviceThread already running.");
                return;
            }

            try
            {
                while (!UserLoggedIn) Thread.Sleep(100);

                Logger.Info($"RegisterMobileDeviceAsync ({request})");
				await _pushNotificationService.ExecuteAsync(request).ConfigureAwait(false);
                return;
            }
            catch (Exception e)
            {
                Logger.Error($"RegisterMobileDeviceThread Login Exception", e);
            }
            finally
            {
                reg_semaphore.Release();
            }
        }

        /// <summary>
        /// Completes at once without sending anything; the request is sent by
        /// RegisterMobileDeviceThread instead.
        /// </summary>
        public Task RegisterMobileDeviceAsync(RegisterMobileDeviceRequest request)
        {
            return Task.CompletedTask;
        }

        public MobileUser GetMobileUser()
        {
            // Only the row with Id 1 is read; null means no user has been saved yet.
            var userData = _db.Table<MobileUserSettings>().FirstOrDefault(x => x.Id == 1);
            if (userData == null)
            {
                return null;
            }

            var mobileUser = new MobileUser
            {
                AccountPassword = userData.AccountPassword,
                AutoLogin = userData.AutoLogin,
                EmailAddress = userData.EmailAddress,
                LastPanelUid = userData.LastPanelUid,
                IdleTimeoutMinutes = userData.IdleTimeoutMinutes,
                NotificationSoundIndex = userData.NotificationSoundIndex,
                EventCategoriesEnabled = userData.EventCategoriesEnabled,
                NotificationSoundUri = userData.NotificationSoundUri,
                FcmToken = userData.FcmToken,
                FcmTokenExpiryTime = userData.FcmTokenExpiryTime
            };

            return mobileUser;
        }

        public void UpdateMobileUser(MobileUser mobileUser, bool need2SyncPush = false)
        {
            // Requires the Id 1 row; without it UserNotFound is thrown.
            var userData = _db.Table<MobileUserSettings>().FirstOrDefault(x => x.Id == 1);
            if (userData == null)
            {
                throw new AccountManagementException(ResponseCodes.UserNotFound);
            }

            // The comparison is case-sensitive, so an address that differs only in letter case is
            // also refused. A new address goes through LoginAsync and SetMobileUser, which also
            // drop cached panels when the address changes.
            if (userData.EmailAddress != mobileUser.EmailAddress)
            {
                throw new AccountManagementException(ResponseCodes.DataError, "Can't update primary key (email address). Use Login instead.");
            }

            // The stored email is left as it is; every other field is overwritten from the
            // argument, including the notification sound and token fields that SetMobileUser does
            // not write.
            userData.AccountPassword = mobileUser.AccountPassword;
            userData.AutoLogin = mobileUser.AutoLogin;
            userData.LastPanelUid = mobileUser.LastPanelUid;
            userData.EventCategoriesEnabled = mobileUser.EventCategoriesEnabled;
            userData.IdleTimeoutMinutes = mobileUser.IdleTimeoutMinutes;
            userData.NotificationSoundIndex = mobileUser.NotificationSoundIndex;
            userData.NotificationSoundUri = mobileUser.NotificationSoundUri;
            userData.FcmToken = mobileUser.FcmToken;
            userData.FcmTokenExpiryTime = mobileUser.FcmTokenExpiryTime;
            _db.Update(userData);

            if (need2SyncPush)
            {
                Logger.Info("Calling SyncPushServiceToCache in UpdateMobileUser");
                // Started without being awaited, so this method returns before the push mappings
                // are rebuilt and an exception from that task does not reach the caller.
                _ = SyncPushServiceToCache();
            }
        }

        public async Task<MobileUser> LoginAsync(LoginRequest request)
        {
            // The unlock time comes from the failure repository and is compared with local
            // DateTime.Now. While it lies ahead, the call throws AccountLockedOut carrying that
            // time and nothing is sent to the server.
            var failureManager = AccountManagerFactory.MakeLoginFailureRepository();

            var unlockedAt = failureManager.GetAccountUnlockTime();

            if (DateTime.Now < unlockedAt)
            {
                Logger.Info($"Account locked out until {unlockedAt}");
                throw new AccountManagementException(ResponseCodes.AccountLockedOut, $"Account locked out until {unlockedAt}")
                {
                    AccountLockedOutUntil = unlockedAt
                };
            }

            // The session is opened before the user row is written, so if InitializeSession
            // throws, no credentials are stored and UserLoggedIn is unchanged.
            await _restService.InitializeSession(request);
            var user = GetMobileUser();
            user = SaveOrUpdateUser(request, user);
            // Setting the flag before the refresh releases any waiting RegisterMobileDeviceThread
            // loop, even if the refresh below then throws.
            UserLoggedIn = true;

            Logger.Info($"Calling RefreshDevicesAsync in LoginAsync - {request}");
            await RefreshDevicesAsync();

            return user;
        }

        public async Task Logout()
        {
            // Expects a stored user, because GetMobileUser returns null when none exists. Password
            // and auto-login are cleared locally before the session is ended, and UserLoggedIn is
            // reset only after EndSession completes.
            var user = GetMobileUser();
            user.AccountPassword = string.Empty;
            user.AutoLogin = false;
            SetMobileUser(user);
            await _restService.EndSession();
            UserLoggedIn = false;
        }

        public async Task RefreshDevicesAsync()
        {
            // WaitAsync(0) never waits. If a refresh is already running anywhere, this call
            // returns at once without refreshing, so a caller that awaits it may go on while the
            // other refresh is still changing the cache.
            var lockAquired = await dev_semaphore.WaitAsync(0);
            if (!lockAquired)
            {
                Logger.Info("RefreshDevicesAsync() already running.");
                return;
            }
            try
            {
                var response = await _restService.ExecuteAsync<DeviceListResponse>(new GetUserDevicesRequest());
                // An error code is mapped by DeviceResponseMapper and thrown; the cache is left
                // untouched and finally still frees the guard.
                if (response.TutkResponseCode.IsError)
                {
                    var statusCode = DeviceResponseMapper.Map(response.TutkResponseCode.ResponseCode);
                    Logger.Info($"Get Devices Failed: Code:, {statusCode} - {response.Message}");
                    throw new AccountManagementException(statusCode, response.Message);
                }
                Logger.Info($"Refreshing user devices; count = {response.Result.Count}");
                // Order: sync the cache with the server list (which also rebuilds push mappings),
                // drop rows that share a UID key, then hand subscribers a fresh list read back
                // from the database.
                await UpdateCachedDevices(response);

                //cir-xxx: remove duplicate uid
                RemoveDuplicatesFromCache();

                DeviceStoreUpdated?.Invoke(GetUserDevices());
            }
            finally
            {
                dev_semaphore.Release();
            }
        }

        /// <summary>
        /// Rows are grouped by the key ExtractUidAndChecksum returns for each UId. For each key
        /// held by more than one row, the rows whose UId starts with that key are listed and all
        /// but the first are deleted. Example: three rows sharing one key leave one row after two
        /// deletes. Which row survives depends on the order the query returns, and only the
        /// PanelConnection row is deleted, not its area or point records.
        /// </summary>
        private void RemoveDuplicatesFromCache()
        {
            TableQuery<PanelConnection> all = _db.Table<PanelConnection>();

            var duplicates = all.GroupBy(x => x.UId.ExtractUidAndChecksum())
                            .Select(y => new { UIdWithCheckSum = y.Key, Count = y.Count() })
                            .Where(z => z.Count > 1);

            foreach (var dup in duplicates)
            {
                //skip first one.
                var pcList = all.Where(x => x.UId.StartsWith(dup.UIdWithCheckSum)).Skip(1);
                foreach (var pc in pcList)
                {
                    _db.Delete<PanelConnection>(pc.Id);
                }
            }
        }

        /// <summary>
        /// Makes two passes against the server's list. First, each server UId is matched exactly: a
        /// missing row is inserted, and a known row with a different nickname is renamed. Second,
        /// each cached row whose UId the server no longer lists is removed with its child records
        /// and push mapping. deviceListChanged only feeds the closing log line; push mappings are
        /// rebuilt on every call.
        /// </summary>
        private async Task UpdateCachedDevices(DeviceListResponse response)
        {
            Logger.Info("UpdateCachedDevices");
            var deviceListChanged = false;
            var allStoredDevices = _db.Table<PanelConnection>();

            foreach (var deviceResult in response.Result)
            {
                // SingleOrDefault throws if two cached rows hold exactly this UId.
                var device = allStoredDevices.SingleOrDefault(x => x.UId == deviceResult.UId);
                if (device == null)
                {
                    Logger.Info($"Inserting panel {deviceResult.UId} into cache");
                    deviceListChanged = true;
                    InsertDeviceIntoCache(deviceResult);
                }
                else
                {
                    if (device.Name != deviceResult.Nickname)
                    {
                        Logger.Info($"Updating Panel {deviceResult.UId}");
                        UpdateDeviceInCache(deviceResult, device);
                    }
                }

            }
            // allStoredDevices is a query, so it is read again here and includes rows inserted
            // above; those appear in the response and are kept.
            foreach (var currentDevice in allStoredDevices)
            {
                if (response.Result.All(x => x.UId != currentDevice.UId))
                {
                    Logger.Info($"Remove panel {currentDevice.UId} from cache");
                    deviceListChanged = true;
                    RemoveDeviceRecords(currentDevice);
                }
            }
            Logger.Info("Calling SyncPushServiceToCache in UpdateCachedDevices");
            await SyncPushServiceToCache();

            Logger.Info($"UpdateCachedDevices finish, deviceListChanged:{deviceListChanged}");
        }

        /// <summary>
        /// Only panels the user has authenticated on are mapped; with none, existing mappings are
        /// left alone. Mappings are first cleared by a sync request with an empty list, tried up to
        /// three times, and only PushNotificationManagementException is retried. If all three tries
        /// fail the method returns without mapping. Example: failures on tries 1 and 2 and success
        /// on try 3 still go on to map every panel.
        /// </summary>
        private async Task SyncPushServiceToCache()
        {
            var panels = _db.Table<PanelConnection>().Where(x => x.UserAuthenticatedByPanel).ToList();
            if (panels.Count <= 0) { return; }

            Logger.Info("SyncPushServiceToCache; Clear mappings");
            var success = false;
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    await _pushNotificationService.ExecuteAsync(new SyncMappingRequest(new List<string>()));
                    success = true;
                    break;
                }
                catch (PushNotificationManagementException ex)
                {
                    Logger.Error($"SyncPushServiceToCache", ex);
                    continue;
                }
            }
            if (!success) { return; }
            Logger.Info("Success to Clear mappings");

            // The sound file is chosen once from the stored sound index, and the same categories
            // and sound go into each panel's request.
            var mobileUser = GetMobileUser();
            var notificationSound = NotificationSoundStore.GetSoundFile(mobileUser.NotificationSoundIndex);
            // Each ExecuteAsync call is only started, not awaited, so this method can finish
            // before the mapping requests are sent.
            Parallel.ForEach(panels, panel => {
                Logger.Info($"Map panel {panel.UId} to device");
                var request = new MapPanelToMobileDeviceRequest(panel.UId, mobileUser.EventCategoriesEnabled, notificationSound)
                {
                    Interval = PushInterval,
                    Format = "e21zZ30="
                };
                PnsLog.Info($"Map panel {panel.UId} to mobile device");
                _pushNotificationService.ExecuteAsync(request);
            });
        }

        /// <summary>
        /// Maps one cached panel using the stored categories and sound. The lookup is by prefix, so
        /// the caller may pass a UId shorter than the stored one. The panel must be cached, and
        /// SingleOrDefault throws when more than one cached UId starts with the given value.
        /// </summary>
        public async Task MapPaneltoMobileForPush(Device device)
        {
            var mobileUser = GetMobileUser();
            var notificationSound = NotificationSoundStore.GetSoundFile(mobileUser.NotificationSoundIndex);

            var panel = _db.Table<PanelConnection>().SingleOrDefault(x => x.UId.StartsWith(device.UId));
            Logger.Info($"Map panel {panel.UId} to mobile device");
            var request = new MapPanelToMobileDeviceRequest(panel.UId, mobileUser.EventCategoriesEnabled, notificationSound)
            {
                Interval = PushInterval,
                Format = "e21zZ30="
            };
            await _pushNotificationService.ExecuteAsync(request);
        }

        private void UpdateDeviceInCache(DeviceResult deviceResult, PanelConnection panel)
        {
            // Only the name is replaced; tokens, product and authentication fields set by earlier
            // updates stay as they are.
            panel.Name = deviceResult.Nickname;
            _db.Update(panel);
        }

        /// <summary>
        /// New rows get a Mode2Password derived from the UId by the checksum service. A failing
        /// insert is logged and swallowed, so the refresh goes on, and the next refresh finds the
        /// row missing and tries the insert again.
        /// </summary>
        private void InsertDeviceIntoCache(DeviceResult deviceResult)
        {
            try
            {
                var pc = new PanelConnection
                {
                    Mode2Password = _uidChecksumService.GenerateRemoteControlCode(deviceResult.UId),
                    UId = deviceResult.UId,
                    Name = deviceResult.Nickname
                };

                _db.Insert(pc);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to add device: '" + deviceResult.UId + "'", ex);
            }
        }

        public List<Device> GetUserDevices()
        {
            // Reads the whole table and converts every row; this is the list DeviceStoreUpdated
            // receives.
            return _db.Table<PanelConnection>().ToList().ToDeviceList();
        }

        public int GetDeviceCount()
        {
            return _db.Table<PanelConnection>().Count();
        }

        /// <summary>
        /// Prefix match on the stored UId; null when none matches, and SingleOrDefault throws when
        /// several do.
        /// </summary>
        public Device RetrieveDeviceByUId(string uIdAndChecksum)
        {
            var value = _db.Table<PanelConnection>().SingleOrDefault(x => x.UId.StartsWith(uIdAndChecksum));
            if (value == null)
            {
                return null;
            }

            return value.ToDevice();
        }

        /// <summary>
        /// The refresh brings the cache up to date first, so the duplicate check below sees the
        /// server's current list. Any cached UId that starts with the given one counts as already
        /// added.
        /// </summary>
        public async Task AddDeviceAsync(AddDeviceRequest request)
        {
            // First refresh devices!!!
            Logger.Info($"Calling RefreshDevicesAsync in AddDeviceAsync (before add) - {request.Device.UId}");
            await RefreshDevicesAsync();

            if (_db.Table<PanelConnection>().Any(x => x.UId.StartsWith(request.Device.UId)))
            {
                throw new AccountManagementException(ResponseCodes.DeviceIdentifierAlreadyExists);
            }

            // Up to ten attempts, each sending the UId with one digit appended. i++ runs inside
            // the interpolation, so the first attempt sends suffix 0 and leaves i at 1.
            var i = 0;
			var uid = request.Device.UId;

			while (i < 10)
			{
				// request.Device.UId is changed in place and keeps the last suffix after the
				// method returns. Example: "AB" is sent as "AB0", then "AB1" after an
				// already-exists reply, and so on up to "AB9".
				request.Device.UId = $"{uid}{i++}";
				PnsLog.Info($"Attempting to register device id {request.Device.UId}");
				var response = await _restService.ExecuteAsync<AddDeviceRestResponse>(request);
				if (response.TutkResponseCode.IsError)
				{
					var statusCode = DeviceResponseMapper.Map(response.TutkResponseCode.ResponseCode);
					//make sure the duplicated uid has an appended 0-9
					if (statusCode == ResponseCodes.DeviceIdentifierAlreadyExists && i < 10)
					{
						continue;
					}

					Logger.Info($"Add Device Failed: Code:, {statusCode} - {response.Message}");
					throw new AccountManagementException(statusCode, response.Message);
				}
				// if there is no error then register this device to receive push notifications
				var registerPanelRequest = new RegisterPanelRequest(request.Device.UId.ExtractUidAndChecksum());
				await _pushNotificationService.ExecuteAsync(registerPanelRequest);

				break;
			}

			// The second refresh pulls the newly added device into the cache and rebuilds push
			// mappings.
			Logger.Info($"Calling RefreshDevicesAsync in AddDeviceAsync (after add) - {request.Device.UId}");
            await RefreshDevicesAsync();
        }

        /// <summary>
        /// Works on the cached row found by prefix. The request's UId is swapped for the full
        /// stored UId while server and cache are updated, then restored. The server is called only
        /// when the name changed. If it reports an error, the exception leaves the cache untouched
        /// and the request still holds the stored UId.
        /// </summary>
        public async Task UpdateDeviceAsync(UpdateDeviceRequest request)
        {
            Logger.Info($"UpdateDeviceAsync {request}");
            var panel = _db.Table<PanelConnection>().SingleOrDefault(x => x.UId.StartsWith(request.Device.UId));
            if (panel == null)
            {
                throw new AccountManagementException(ResponseCodes.DeviceNotFound);
            }

            // use UID in database
            var originalUId = request.Device.UId;
            request.Device.UId = panel.UId;

            //update online db if changed
            if (panel.Name != request.Device.Name)
            {
                await UpdatePanelNameInService(request);
            }

            //update local panel connection
            UpdatePanelDataInCache(request, panel);

            //reset original uid from request
            request.Device.UId = originalUId;

            //need always refresh devices to keep the simulator/device connection db in sync
            Logger.Info($"Calling RefreshDevicesAsync in UpdateDeviceAsync - {request}");
            await RefreshDevicesAsync();
        }

        /// <summary>
        /// Saves the product id the panel had before this update in _panelProductId, then
        /// overwrites name, Mode2Password, product, authentication flag and session token fields
        /// from the request.
        /// </summary>
        private void UpdatePanelDataInCache(UpdateDeviceRequest request, PanelConnection panel)
        {
            _panelProductId = panel.ProductId;

            //update the panel with product details
            panel.Mode2Password = request.Device.Mode2Password; ;
            panel.Name = request.Device.Name;
            panel.ProductId = request.Device.ProductId;
            panel.UserAuthenticatedByPanel = request.Device.UserAuthenticatedByPanel;
            panel.Token_SessionEncryptKey = request.Device.Token_SessionEncryptKey;
            panel.Token_TxIv = request.Device.Token_TxIv;
            panel.Token_RxIv = request.Device.Token_RxIv;
            panel.ToKen_TxSeqNo = request.Device.ToKen_TxSeqNo;
            panel.ToKen_RxSeqNo = request.Device.ToKen_RxSeqNo;

            //update local panel connection
            _db.Update(panel);
        }

        /// <summary>
        /// Touches only the session key, IVs and sequence numbers of the prefix-matched panel, and
        /// a missing panel throws DeviceNotFound. No server call or refresh follows.
        /// </summary>
        public void UpdateDeviceTokenData(UpdateDeviceRequest request)
        {
            var panel = _db.Table<PanelConnection>().SingleOrDefault(x => x.UId.StartsWith(request.Device.UId));
            if (panel == null)
            {
                throw new AccountManagementException(ResponseCodes.DeviceNotFound);
            }

            panel.Token_SessionEncryptKey = request.Device.Token_SessionEncryptKey;
            panel.Token_TxIv = request.Device.Token_TxIv;
            panel.Token_RxIv = request.Device.Token_RxIv;
            panel.ToKen_TxSeqNo = request.Device.ToKen_TxSeqNo;
            panel.ToKen_RxSeqNo = request.Device.ToKen_RxSeqNo;

            //update local panel connection
            _db.Update(panel);
        }

        /// <summary>
        /// Sends the whole update request; error codes are mapped and thrown like the other device
        /// calls.
        /// </summary>
        private async Task UpdatePanelNameInService(UpdateDeviceRequest request)
        {
            var result = await _restService.ExecuteAsync<UpdateDeviceRestResponse>(request);
            if (result.TutkResponseCode.IsError)
            {
                var statusCode = DeviceResponseMapper.Map(result.TutkResponseCode.ResponseCode);
                Logger.Info($"Update Device Failed: Code:, {statusCode} - {result.Message}");
                throw new AccountManagementException(statusCode, result.Message);
            }
        }

        /// <summary>
        /// Every cached row whose UId starts with the given UId is removed on the server, one by
        /// one, under its stored UId. An error on any row throws and stops the loop, leaving
        /// earlier rows removed on the server while the cache still holds them. Cached rows are not
        /// deleted here; the closing refresh deletes them once the server no longer lists them.
        /// </summary>
        public async Task RemoveDeviceByUidAsync(RemoveDeviceRequest request)
        {
            var panels = _db
                .Table<PanelConnection>()
                .Where(x => x.UId.StartsWith(request.UId))
                .ToList();
            if (!panels.Any())
            {
                throw new AccountManagementException(ResponseCodes.DeviceNotFound);
            }

            foreach (var panel in panels)
            {
                var response = await _restService.ExecuteAsync<RemoveDeviceRestResponse>(new RemoveDeviceRequest(panel.UId));
                if (response.TutkResponseCode.IsError)
                {
                    var statusCode = DeviceResponseMapper.Map(response.TutkResponseCode.ResponseCode);
                    Logger.Info($"Update Device Failed: Code:, {statusCode} - {response.Message}");
                    throw new AccountManagementException(statusCode, response.Message);
                }

                // The unmap request and the LastPanelUid check use the caller's UId, not the
                // stored one, and both repeat for each matched row.
                var r = new UnmapPanelFromMobileDeviceRequest(request.UId);
                Logger.Info($"Unmapping panel from mobile device: {r}");
                await _pushNotificationService.ExecuteAsync(r);

                // we are not supporting multiple consoles.
                // So just remove any occurence of this panel from the cache
                // it should only ever be a max of 1 though
                var u = _db.Table<MobileUserSettings>().Single(x => x.Id == 1);
                // Single throws if the settings row is missing. LastPanelUid is cleared only on an
                // exact match with the caller's UId.
                if (u.LastPanelUid == request.UId)
                {
                    u.LastPanelUid = null;
                    _db.Update(u);
                }
            }

            //need always refresh devices to keep the simulator/device connection db in sync
            Logger.Info($"Calling RefreshDevicesAsync in RemoveDeviceByUidAsync - {request}");
            await RefreshDevicesAsync();
        }

        /// <summary>
        /// deviceId is the PanelConnection row id, the same key RemoveDeviceRecords uses to delete
        /// these rows.
        /// </summary>
        public List<Area> GetAreas(int deviceId)
        {
            return _db.Table<Area>().Where(x => x.DeviceId == deviceId)
                .ToList();
        }

        public List<User> GetUsers(int deviceId)
        {
            return _db.Table<User>()
                .Where(x => x.DeviceId == deviceId)
                .ToList();
        }

        public List<Door> GetDoors(int deviceId)
        {
            return _db.Table<Door>().Where(x => x.DeviceId == deviceId)
                .ToList();
        }

        public List<Output> GetOutputs(int deviceId)
        {
            return _db.Table<Output>()
                .Where(x => x.DeviceId == deviceId)
                .ToList();
        }

        public List<Point> GetPoints(int deviceId)
        {
            return _db.Table<Point>()
                .Where(x => x.DeviceId == deviceId)
                .ToList();
        }

        public List<HistoryEvent> GetCachedHistoryEvents()
        {
            // Built from the in-memory list, so it is empty after ClearInMemoryEventCache and in a
            // new instance.
            return ByHandMapper.ToHistoryEventList(_eventLogs);
        }

        /// <summary>
        /// deviceId is not used: the maximum is taken over every cached event. Max throws on an
        /// empty list, which is caught and turned into 0.
        /// </summary>
        public int GetLastestHistoryEventNumber(int deviceId)
        {
            try
            {
                return _eventLogs.Max(x => x.EventNumber);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Upsert keyed on DeviceId and Number. A new row gets UpdatedAt set to now; an existing
        /// row only gets its text replaced and keeps its old UpdatedAt. The user, door, output and
        /// point variants below follow the same pattern.
        /// </summary>
        public void SaveOrUpdateAreaText(int deviceId, int entityNumber, string text)
        {
            Area p = _db.Table<Area>().FirstOrDefault(e => e.DeviceId == deviceId && e.Number == entityNumber);
            if (p == null)
                _db.Insert(new Area { DeviceId = deviceId, Number = entityNumber, Text = text, UpdatedAt = DateTime.Now });
            else
            {
                p.Text = text;
                _db.Update(p);
            }
        }

        public void SaveOrUpdateUserText(int deviceId, int entityNumber, string text)
        {
            User p = _db.Table<User>().FirstOrDefault(e => e.DeviceId == deviceId && e.Number == entityNumber);
            if (p == null)
                _db.Insert(new User { DeviceId = deviceId, Number = entityNumber, Text = text, UpdatedAt = DateTime.Now });
            else
            {
                p.Text = text;
                _db.Update(p);
            }
        }

        public void SaveOrUpdateDoorText(int deviceId, int entityNumber, string text)
        {
            Door p = _db.Table<Door>().FirstOrDefault(e => e.DeviceId == deviceId && e.Number == entityNumber);
            if (p == null)
                _db.Insert(new Door { DeviceId = deviceId, Number = entityNumber, Text = text, UpdatedAt = DateTime.Now });
            else
            {
                p.Text = text;
                _db.Update(p);
            }
        }

        public void SaveOrUpdateOutputText(int deviceId, int entityNumber, string text)
        {
            Output p = _db.Table<Output>().FirstOrDefault(e => e.DeviceId == deviceId && e.Number == entityNumber);
            if (p == null)
                _db.Insert(new Output { DeviceId = deviceId, Number = entityNumber, Text = text, UpdatedAt = DateTime.Now });
            else
            {
                p.Text = text;
                _db.Update(p);
            }
        }

        public void SaveOrUpdatePointText(int deviceId, int entityNumber, string text)
        {
            Point p = _db.Table<Point>().FirstOrDefault(e => e.DeviceId == deviceId && e.Number == entityNumber);
            if (p == null)
                _db.Insert(new Point { DeviceId = deviceId, Number = entityNumber, Text = text, UpdatedAt = DateTime.Now });
            else
            {
                p.Text = text;
                _db.Update(p);
            }
        }

       /// <summary>
       /// With two areas allowed, only area numbers 1 and 2 take effect: 1 writes the primary slot
       /// and 2 the secondary slot. A value above 2 is logged and throws, and new points get the
       /// text "~". Example: a new point given 2 is stored as primary 0, secondary 2; giving it 1
       /// later sets primary to 1 and leaves secondary at 2, so the point is in both areas.
       /// </summary>
       public void SaveOrUpdatePointArea(int deviceId, int entityNumber, int newAreaNumber)
	    {
			if (_allowsPointsInTwoAreas)
			{
				if (newAreaNumber > 2)
				{
					Logger.Error($"Invalid area number '{newAreaNumber}' for Solution Series panel");
		            throw new InvalidOperationException(string.Format("Invalid area number '{0}' for Solution Series panel", newAreaNumber));
				}
				var point = _db.Table<Point>().FirstOrDefault(p => p.DeviceId == deviceId && p.Number == entityNumber);
                
	            //If no point exists then:
	            //Insert the new point in the correct area
	            if (point == null)
	            {
		            // A value of 0 or below matches neither branch, so nothing is inserted.
		            if (newAreaNumber == 1)
		            {
			            _db.Insert(new Point
			            {
							PrimaryAreaNumber = newAreaNumber, SecondaryAreaNumber = 0,
							Text = "~", DeviceId = deviceId,
							Number = entityNumber, UpdatedAt = DateTime.Now
			            });
		            }
		            else if (newAreaNumber == 2)
		            {
			            _db.Insert(new Point
			            {
							PrimaryAreaNumber = 0, SecondaryAreaNumber = newAreaNumber,
							Text = "~", DeviceId = deviceId,
							Number = entityNumber, UpdatedAt = DateTime.Now
			            });
		            }

	            }
	            else //if a point does exist
	            {
					//Update the Point
		            if (newAreaNumber == 1)
		            {
			            point.PrimaryAreaNumber = newAreaNumber;
		            }
		            else if (newAreaNumber == 2)
		            {
			            point.SecondaryAreaNumber = newAreaNumber;
		            }
					// A value of 0 or below changes neither slot, so the row is written back
					// unchanged.
					_db.Update(point);
	            }
			}
			else //SiP panel so only point in one area
			{
				// Single-area mode accepts any number, writes it to the primary slot and zeroes
				// the secondary one, for new and existing points alike.
				var point = _db.Table<Point>().FirstOrDefault(p => p.DeviceId == deviceId && p.Number == entityNumber);
				if (point == null)
				{
					_db.Insert(new Point
					{
						PrimaryAreaNumber = newAreaNumber, SecondaryAreaNumber = 0,
						Text = "~", DeviceId = deviceId,
						Number = entityNumber, UpdatedAt = DateTime.Now
					});

				}
				else //if a point does exist
				{
					//Update the current area
					point.PrimaryAreaNumber = newAreaNumber;
					point.SecondaryAreaNumber = 0;
					_db.Update(point);
				}
			}
		}

        /// <summary>
        /// Appends without checking for repeats, so sending the same events twice keeps two copies.
        /// The count and the lowest and highest event numbers are logged before and after.
        /// </summary>
        public void InsertHistoryEvents(int deviceId, List<HistoryEvent> historyEvents)
        {
            var ee = _eventLogs.Any() ? $" Count: {_eventLogs.Count}, Min: {_eventLogs.Min(x => x.EventNumber)}, Max: {_eventLogs.Max(x => x.EventNumber)}" : "EMPTY";
            Logger.Info($"HistoryCache - Before: { ee }");
            _eventLogs.AddRange(ByHandMapper.ToEventLogList(historyEvents, deviceId));
            if (_eventLogs.Any())
            {
                Logger.Info($"HistoryCache -  After: Count: {_eventLogs.Count()}, Min: {_eventLogs.Min(x => x.EventNumber)}, Max: {_eventLogs.Max(x => x.EventNumber)}");
            }
        }

        public void ClearInMemoryEventCache()
        {
            _eventLogs.Clear();
        }

        /// <summary>
        /// On first save the row is inserted with Id 1 and the method returns at once. No panel
        /// cleanup or push remapping happens then, and the sound and token fields are not written.
        /// </summary>
        public void SetMobileUser(MobileUser mobileUser)
        {
            var userData = _db.Table<MobileUserSettings>().FirstOrDefault(x => x.Id == 1);
            if (userData == null)
            {
                _db.Insert(new MobileUserSettings
                {
                    Id = 1,
                    AccountPassword = mobileUser.AccountPassword,
                    AutoLogin = mobileUser.AutoLogin,
                    EmailAddress = mobileUser.EmailAddress,
                    LastPanelUid = mobileUser.LastPanelUid,
                    IdleTimeoutMinutes = mobileUser.IdleTimeoutMinutes,
                    EventCategoriesEnabled = mobileUser.EventCategoriesEnabled
                });
                return;
            }

            // Compared before the row is overwritten below, since afterward both sides would
            // match.
            var needRemapPush = mobileUser.EventCategoriesEnabled != userData.EventCategoriesEnabled;

            // Ignores letter case. A new address deletes every cached panel with its child records
            // and unmaps each from push, so panels of the previous address are not kept under the
            // new one.
            if (userData.EmailAddress.ToLower() != mobileUser.EmailAddress.ToLower())
            {
                foreach (var panel in _db.Table<PanelConnection>())
                {
                    RemoveDeviceRecords(panel);
                }
            }

            // Sound index, sound URI and token fields are not copied, so they keep their stored
            // values.
            userData.AccountPassword = mobileUser.AccountPassword;
            userData.AutoLogin = mobileUser.AutoLogin;
            userData.EmailAddress = mobileUser.EmailAddress;
            userData.LastPanelUid = mobileUser.LastPanelUid;
            userData.IdleTimeoutMinutes = mobileUser.IdleTimeoutMinutes;
            userData.EventCategoriesEnabled = mobileUser.EventCategoriesEnabled;
            _db.Update(userData);
            // The sound comes from the argument's index and the categories from the row just
            // updated, so both carry the new values.
            var notificationSound = NotificationSoundStore.GetSoundFile(mobileUser.NotificationSoundIndex);

            if (needRemapPush)
            {
                PnsLog.Info("Event categories changed. Remap Panels to MobileDevice");
                foreach (var device in GetUserDevices())
                {
                    var request = new MapPanelToMobileDeviceRequest(device.UId, userData.EventCategoriesEnabled, notificationSound)
                    {
                        Interval = PushInterval,
                        Format = "e21zZ30="
                    };
                    // Each mapping request is started without being awaited.
                    _pushNotificationService.ExecuteAsync(request);
                }
            }
        }

        /// <summary>
        /// Unmaps the panel from push without awaiting, deletes its Area, Door, Output, Point and
        /// User rows by DeviceId, and deletes the PanelConnection row last, so no child rows are
        /// left pointing at a deleted id. Each delete runs separately, so a failure part way keeps
        /// the deletions already done. The error is logged and rethrown.
        /// </summary>
        private void RemoveDeviceRecords(PanelConnection panelConnection)
        {
            try
            {
                var request = new UnmapPanelFromMobileDeviceRequest(panelConnection.UId);
                PnsLog.Info("Panel deleted from account. Remove from PNS");
                _pushNotificationService.ExecuteAsync(request);

                // The panel id is bound to the ? placeholder as a parameter.
                var command = _db.CreateCommand("delete from Area where DeviceId = ?", panelConnection.Id);
                var result = command.ExecuteNonQuery();
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Deleted {0} Area records for panelConnection id {1}", result, panelConnection.Id);
                }

                command = _db.CreateCommand("delete from Door where DeviceId = ?", panelConnection.Id);
                result = command.ExecuteNonQuery();
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Deleted {0} Door records for panelConnection id {1}", result, panelConnection.Id);
                }

                command = _db.CreateCommand("delete from Output where DeviceId = ?", panelConnection.Id);
                result = command.ExecuteNonQuery();
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Deleted {0} Output records for panelConnection id {1}", result, panelConnection.Id);
                }

                command = _db.CreateCommand("delete from Point where DeviceId = ?", panelConnection.Id);
                result = command.ExecuteNonQuery();
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Deleted {0} Point records for panelConnection id {1}", result, panelConnection.Id);
                }

                command = _db.CreateCommand("delete from User where DeviceId = ?", panelConnection.Id);
                result = command.ExecuteNonQuery();
                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Deleted {0} User records for panelConnection id {1}", result, panelConnection.Id);
                }

                _db.Delete(panelConnection);
            }
            catch (Exception ex)
            {
                Logger.Error($"Error deleting device {panelConnection.Id}", ex);
                throw;
            }
        }

        /// <summary>
        /// A new MobileUser is built when none is stored or the email differs, compared
        /// case-sensitively. It keeps the previous IdleTimeoutMinutes or starts at 4, and event
        /// categories reset to SecurityEvents. The password is stored only when AutoLogin is set,
        /// otherwise an empty string. SetMobileUser then persists the result and drops cached
        /// panels if the address differs ignoring case.
        /// </summary>
        private MobileUser SaveOrUpdateUser(LoginRequest request, MobileUser user)
        {
            if (user == null || user.EmailAddress != request.Email)
            {
                user = new MobileUser
                {
                    AccountPassword = (request.AutoLogin ? request.Password : string.Empty),
                    EmailAddress = request.Email,
                    AutoLogin = request.AutoLogin,
                    IdleTimeoutMinutes = user?.IdleTimeoutMinutes ?? 4f,
                    EventCategoriesEnabled = EventCategories.SecurityEvents
                };
                Logger.Info($"Creating new user. {user}");
            }
            else
            {
                user.AccountPassword = (request.AutoLogin ? request.Password : string.Empty);
                user.AutoLogin = request.AutoLogin;
                Logger.Info($"Updating user. {user}");
            }

            SetMobileUser(user);
            return user;
        }
    }
}
