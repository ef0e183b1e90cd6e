/*
 * Opens a session with a remote device-communication web service when constructed, and then relays
 * commands over TCP with TLS to the panel at the given address and port. The constructor builds
 * one credential object, calls OpenSession, and on success copies the returned session key into
 * that object. Every later SendCommand and CloseSession reuses the same object. SendAndReceive
 * reapplies the current timeout before each call and turns any failure into
 * ConnectionTimeoutException. Terminate, also reached through Dispose, closes the session and only
 * logs its errors.
 */
using System;
using System.Reflection;
using ConnectionProvider.WylessProxy;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using Ssi.Utility.ExtensionMethods;

namespace ConnectionProvider
{
    public class WylessTcpTlsProxy : IOneStepConnection
    {
        public WylessTcpTlsProxy(string proxyAddress, string address, int port, int millisecondsTimeout,
            IEncryptionService encryptionService)
        {
            // The public setter can change it later.
            TimeoutMilliseconds = millisecondsTimeout;

            PanelAddress = address;
            PanelIdentifier = address + ":" + port;

            _encryptionService = encryptionService;
            // Later inputs hold this same instance, so assigning SessionKey after OpenSession
            // changes what SendCommand and CloseSession send. The empty-GUID key is what
            // OpenSession receives before any session exists.
            _credential = new Credentials
            {
                Login = LoginId,
                PartnerId = PartnerId,
                Password = Password,
                SessionKey = Guid.Empty.ToString(),
            };
            var openSessionInput = new OpenSessionInput
            {
                Credentials = _credential,
                DeviceIP = address,
                Port = port,
                Protocol = Protocol.TCP,
                RequireTLS = true,
                SessionTimeoutInSeconds = 30
            };
            // The address is chosen in order: the argument, then DefaultProxyAddress, then the
            // built-in URL. A null or empty argument counts as missing, but the ?? operator only
            // replaces a null DefaultProxyAddress.
            if (string.IsNullOrEmpty(proxyAddress))
                proxyAddress = DefaultProxyAddress ?? "https://www.wyless.net:9444/DeviceCommunicationWebService.asmx";
            // This timeout is the constructor value; SendAndReceive copies TimeoutMilliseconds
            // again because the public setter may have changed it.
            this._wylessProxy = new DeviceCommunicationWebService {Url = proxyAddress, Timeout = TimeoutMilliseconds};
            try
            {
                var openSessionResponse = _wylessProxy.OpenSession(openSessionInput);
                // ErrorCode 0 means success. Any other code leaves SessionKey as the empty GUID
                // and IsConnected false.
                if (openSessionResponse.ErrorCode == 0)
                {
                    _credential.SessionKey = openSessionResponse.SessionKey;
                }
                else if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Error attempting to connect: {0}: {1}".Fmt(openSessionResponse.ErrorCode,
                        openSessionResponse.ErrorMessage));
                }
                IsConnected = openSessionResponse.ErrorCode == 0;
            }
            catch (Exception ex)
            {
                // The constructor never rethrows a service failure, so callers must check
                // IsConnected before sending.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Attempt to open session failed", ex);
                }
                IsConnected = false;
            }
        }

        public void Dispose()
        {
            Terminate();
        }

        public string PanelAddress { get; private set; }
        public string PanelIdentifier { get; private set; }

        /// <summary>The service endpoint used when none is given (setting WYLESS_SERVICE_URL).</summary>
        public static string DefaultProxyAddress { get; set; } = Environment.GetEnvironmentVariable("WYLESS_SERVICE_URL");

        /// <summary>
        /// CloseSession is sent with the current credentials whether or not the session opened.
        /// Exceptions are logged and swallowed, so neither Terminate nor Dispose throws.
        /// </summary>
        public void Terminate()
        {
            try
            {
                var closeSessionInput = new CloseSessionInput()
                {
                    Credentials = _credential
                };
                _wylessProxy.CloseSession(closeSessionInput);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Terminate failed", e);
                }
            }
        }

        public int TimeoutMilliseconds { get; set; }

        public ConnectionTypes ConnectionType
        {
            get { return ConnectionTypes.TcpWyless; }
        }

        public EncryptionTypes EncryptionType
        {
            get { return _encryptionService.EncryptionType; }
        }

        public IEncryptionService EncryptionService
        {
            get { return _encryptionService; }
        }

        /// <summary>
        /// Both OperationTryCount (1) and CommandIntervalSeconds (20) are fixed and cannot be
        /// changed by callers.
        /// </summary>
        public int OperationTryCount { get { return 1; } }
        public bool IsConnected { get; private set; }
        public int CommandIntervalSeconds { get { return 20; } }
        public PanelFeatures PanelFeatures { get; set; }
        public byte[] SendAndReceive(byte[] command)
        {
            SendCommandResponse sendCommandResponse = null;

            try
            {
                var sendCommandInput = new SendCommandInput()
                {
                    Credentials = _credential,
                    Command = command
                };
                // The web service client reads Timeout per call, so a timeout changed after
                // construction takes effect here.
                _wylessProxy.Timeout = TimeoutMilliseconds;
                sendCommandResponse = _wylessProxy.SendCommand(sendCommandInput);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("SendAndReceive Failed", e);
                }
            }

            // A null response means SendCommand threw and was logged. That case and a nonzero
            // ErrorCode both surface as ConnectionTimeoutException, so callers cannot tell them
            // apart by exception type.
            if (sendCommandResponse == null)
            {
               throw new ConnectionTimeoutException("Wyless Timeout to panel");
            }

            if (sendCommandResponse.ErrorCode != 0)
            {
                throw new ConnectionTimeoutException("Wyless Timeout to panel: Code: {0}, Message: {1}".Fmt(
                    sendCommandResponse.ErrorCode, sendCommandResponse.ErrorMessage));                
            }

            return sendCommandResponse.CommandResponse;
        }

        /// <summary>
        /// There is no separate unencrypted path; the same bytes go through SendAndReceive.
        /// </summary>
        public byte[] ClearSendAndReceive(byte[] command)
        {
            return SendAndReceive(command);
        }

        private readonly DeviceCommunicationWebService _wylessProxy;
        private readonly IEncryptionService _encryptionService;
        private readonly Credentials _credential;
        private const string LoginId = "YOUR_LOGIN_ID";
        private const string Password = "YOUR_PASSWORD";
        private const string PartnerId = "YOUR_PARTNER_ID";

        /// <summary>
        /// The logger is named after the declaring type, found by reflection at type
        /// initialisation.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
