namespace Mode2Protocol.PanelService.Operations
{
    using System;
    using System.Reflection;
    using log4net;
    using Mode2Protocol.PanelService.Enumerations;
    using Mode2Protocol.PanelService.Interfaces;
    using Mode2Protocol.PanelService.PanelReplies;
    using ServiceModel.Enumerations;
    using Ixdalin.Core.Enumerations;
    using ServiceModel.Exceptions;
    using ServiceModel.Interfaces;
    using Ssi.Utility.ExtensionMethods;

    /// <summary>
    /// Connects to the panel using TCPTLS
    /// </summary>
    public class TcpTlsConnectionOperation : MultiCommandOperationBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private static readonly ILog OperationLogger = LogManager.GetLogger("OperationTimeLogger");

        private readonly Mode2ConnectionUsers _mode2ConnectionUser;
        private readonly string _password;
        private readonly ProductIds _productId;
        private readonly WhatAreYouReply _whatAreYouReply;

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpTlsConnectionOperation" /> class.
        /// </summary>
        /// <param name="connection">The IConnection that will be used to send the command to the panel.</param>
        /// <param name="firmwareDriver">The IFirmwareDriver that will be used to create and decode the command and reply for this operation.</param>
        /// <param name="sessionLog">The SessionLog that will record this operation.</param>
        /// <param name="mode2ConnectionUser">The Mode2ConnectionUser.</param>
        /// <param name="password">The password.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="whatAreYouReply">Used to determine if another application is already connected to the panel with iThing</param>
        public TcpTlsConnectionOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, Mode2ConnectionUsers mode2ConnectionUser, string password, ProductIds productId, WhatAreYouReply whatAreYouReply)
            : base(connection, firmwareDriver, sessionLog)
        {
            _password = password;
            _productId = productId;
            _whatAreYouReply = whatAreYouReply;
            _mode2ConnectionUser = mode2ConnectionUser;
        }

        /// <summary>
        /// Run commands in the MultiCommand
        /// </summary>
        /// <returns>
        /// The reply object that will be given to the service call.
        /// </returns>
        public override IPanelReply RunCommands()
        {
            OperationLogger.Info("Start {0} - {1}".Fmt(OperationTypeName, "TcpTlsConnectionOperation"));
            // A wall clock start time, used only for the elapsed milliseconds logged after the
            // reply arrives.
            var stopWatch = DateTime.Now;

            // The login is never sent while another application is connected; the caller gets
            // ApplicationAlreadyConnected with a matching Message instead.
            if (_whatAreYouReply.BusyWithIthing)
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.Info("Unable to connect because another Application (iThing) user is already connected");
                }

                return new SuccessOrFailureReply(ActionResults.ApplicationAlreadyConnected, PanelReplyTypes.Connection, this) { Message = "ApplicationAlreadyConnected" };
            }

            // Builds the login from the connection user and password given at construction.
            byte[] stageTwoCommandString = FirmwareDriver.TcpTlsLoginCommand(_mode2ConnectionUser, _password);
            SessionLog.LogSend(stageTwoCommandString, "TcpTlsConnect");
            // Uses ClearSendAndReceive with an empty label rather than SendAndReceive.
            byte[] stageTwoReply = Connection.ClearSendAndReceive(stageTwoCommandString, String.Empty);
            SessionLog.LogReply(stageTwoReply, "TcpTls Connection Reply");

            // The time logged covers the send and receive only, not the decoding that follows.
            OperationLogger.Info("Completed {0} in {1}ms".Fmt(OperationTypeName, (DateTime.Now - stopWatch).TotalMilliseconds));

            ActionResults results = FirmwareDriver.DecodeTcpTlsLoginReply(stageTwoReply);

            return new SuccessOrFailureReply(results, PanelReplyTypes.Connection, this);
        }

        /// <summary>
        /// Gets a string describing this operation to be displayed in a session log.
        /// </summary>
        public override string SessionLogDescription
        {
            get { return "TcpTls Connection"; }
        }

        /// <summary>
        /// Gets the type of the operation.  INDIVIDUAL, MULTI_COMMAND
        /// </summary>
        /// <value>The type of the operation.</value>
        public override OperationTypes OperationType
        {
            // PRE_CONNECTED marks this as run before a session exists, unlike the INDIVIDUAL
            // operations.
            get { return OperationTypes.PRE_CONNECTED; }
        }

        /// <summary>
        /// Gets the name of the operation type.
        /// </summary>
        /// <value>The name of the operation type.</value>
        public override string OperationTypeName
        {
            get { return "TcpTlsConnection"; }
        }
    }
}
