/*
 * Sends push-notification registration and mapping requests through an injected REST service and
 * turns error responses into typed exceptions. Registering the mobile device stores the registrar,
 * application id, device id and language. The map, unmap and sync requests then copy these stored
 * values into their own fields, and they throw Unauthorized while no device id has been stored.
 * Every request ends in ExecuteTask, which records the last endpoint and throws on an error
 * response.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using log4net;

namespace AccountManagement
{
    internal class PushNotificationService : IPushNotificationService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Separate named logger for push-service traffic, used for the registration and mapping
        /// messages.
        /// </summary>
        private static readonly ILog PnsLog = LogManager.GetLogger("RSC_PnsLog");

        private readonly IPushRestService _restService;

        private string _mobileDeviceIdentifier;
        private string _language;
        private PushNotificationRegistrar _registrar;
        private string _applicationIdentifier;

        public string LastUri { get; set; }
        /// <summary>
        /// Raised with the old and new registrar names when the registrar changes.
        /// </summary>
        public event Action<string, string> RegistrarChanged;

        private string MobileDeviceIdentifier
        {
            get { return _mobileDeviceIdentifier; }
            set { _mobileDeviceIdentifier = value; }
        }

        private string ApplicationIdentifier
        {
            get { return _applicationIdentifier; }
            set { _applicationIdentifier = value; }
        }

        /// <summary>
        /// Setter ignores assignment of an equal value. The change event is raised only when a
        /// previous registrar existed, so the first registration logs but raises nothing. It fires
        /// before the field is updated, so handlers reading Registrar still see the old value.
        /// </summary>
        private PushNotificationRegistrar Registrar
        {
            get { return _registrar; }
            set
            {
                if (Equals(_registrar, value))
                {
                    return;
                }

                var oldValue = _registrar == null ? "null" : _registrar.Name;
                var newValue = value == null ? "null" : value.Name;

                Logger.Info("Registrar changed from " + oldValue + " to " + newValue);
                if (_registrar != null) RegistrarChanged?.Invoke(oldValue, newValue);

                _registrar = value;
            }
        }

        /// <summary>
        /// The REST service is required because every request goes through it.
        /// </summary>
        public PushNotificationService(IPushRestService restService)
        {
            if (restService == null)
            {
                throw new ArgumentNullException("restService");
            }

            _restService = restService;
        }

        /// <summary>
        /// MobileDeviceIdentifier is set only by RegisterMobileDevice, so that call must come first
        /// or this throws Unauthorized without any network call.
        /// </summary>
        public async Task ExecuteAsync(RegisterPanelRequest request)
        {
            if (MobileDeviceIdentifier == null)
            {
                throw new PushNotificationManagementException(PushNotificationManagementErrorCode.Unauthorized,
                    "The mobile device was never setup with the notification server.");
            }

            await ExecuteTask(request).ConfigureAwait(false);
        }

        public async Task ExecuteAsync(RegisterMobileDeviceRequest request)
        {
            // Registrar is assigned first, so a RegistrarChanged handler runs before the new
            // identifiers and language are stored.
            Registrar = request.Registrar;
            ApplicationIdentifier = request.ApplicationIdentifier;
            MobileDeviceIdentifier = request.MobileDeviceIdentifier;

            _language = request.Language;

            PnsLog.Info($"Register Mobile Device: {request}");

            await ExecuteTask(request).ConfigureAwait(false);
        }

        public async Task ExecuteAsync(MapPanelToMobileDeviceRequest request)
        {
            if (MobileDeviceIdentifier == null)
            {
                throw new PushNotificationManagementException(PushNotificationManagementErrorCode.Unauthorized,
                    "The mobile device was never setup with the notification server.");
            }

            // Any identifiers the caller put on the request are overwritten with those stored at
            // device registration.
            request.ApplicationIdentifier = ApplicationIdentifier;
            request.MobileDeviceIdentifier = MobileDeviceIdentifier;
            request.Registrar = Registrar;

            PnsLog.Info($"MapPanelToMobileDeviceRequest - {request}");

            await ExecuteTask(request).ConfigureAwait(false);
        }

        public async Task ExecuteAsync(UnmapPanelFromMobileDeviceRequest request)
        {
            if (MobileDeviceIdentifier == null)
            {
                throw new PushNotificationManagementException(PushNotificationManagementErrorCode.Unauthorized,
                    "The mobile device was never setup with the notification server.");
            }

            request.ApplicationIdentifier = ApplicationIdentifier;
            request.MobileDeviceIdentifier = MobileDeviceIdentifier;
            request.Registrar = Registrar;

            PnsLog.Info($"Unmapping panel from mobile device: {request}");

            await ExecuteTask(request).ConfigureAwait(false);
        }

        /// <summary>
        /// No device-registration check here, and the request is sent exactly as given.
        /// </summary>
        public async Task ExecuteAsync(EventPushRequest request)
        {
            await ExecuteTask(request).ConfigureAwait(false);
        }

        public async Task ExecuteAsync(SyncMappingRequest request)
        {
            if (MobileDeviceIdentifier == null)
            {
                throw new PushNotificationManagementException(PushNotificationManagementErrorCode.Unauthorized,
                    "The mobile device was never setup with the notification server.");
            }

            request.ApplicationIdentifier = ApplicationIdentifier;
            request.MobileDeviceIdentifier = MobileDeviceIdentifier;
            request.Registrar = Registrar;

            await ExecuteTask(request);
        }

        #region Helper Functions

        /// <summary>
        /// Shared send path: await the REST call, record the endpoint, then return on success or
        /// throw on error.
        /// </summary>
        private async Task ExecuteTask(BaseRestPushRequest request)
        {
            Logger.Info($"Execute {request}");

            var response = await _restService.ExecuteAsync(request);

            // LastUri is updated before the error check, so it also reflects a failed call; a null
            // Endpoint sets it to null.
            LastUri = response.Endpoint?.ToString();

            if (response.TutkResponseCode.IsError == false)
            {
                Logger.Info($"Success for {request}");
                return;
            }

            PushNotificationManagementErrorCode errorCode;

            // A response code that exists in PushNotificationManagementErrorCode is passed through
            // as that member; any other code becomes UnexpectedError.
            if (Enum.IsDefined(typeof (PushNotificationManagementErrorCode), response.TutkResponseCode.ResponseCode))
            {
                errorCode = (PushNotificationManagementErrorCode) response.TutkResponseCode.ResponseCode;
            }
            else
            {
                errorCode = PushNotificationManagementErrorCode.UnexpectedError;
            }

            Logger.Info($"Push notification error {errorCode} for {request}");

            // The server's message travels with the mapped code so callers see both.
            throw new PushNotificationManagementException(errorCode, response.Message);
        }

        #endregion
    }
}
