namespace Mode2Protocol.PanelService.Operations
{
    using System;
    using System.Reflection;
    using AccountManagement.Enumeratioins;
    using log4net;
    using Mode2Protocol.PanelService.Interfaces;
    using Mode2Protocol.PanelService.PanelReplies;
    using ServiceModel.Enumerations;
    using ServiceModel.Exceptions;
    using ServiceModel.Interfaces;
    using Ssi.Utility;

    /// <summary>
    /// Connects to the panel with a specific user instead of the general app user.
    /// </summary>
    public class UserBasedLoginOperation : OperationBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private readonly string _connectionPassword;
        private readonly string _userPasscode;
        private readonly PushNotificationRegistrar _pushNotificationRegistrar;
        private readonly string _applicationIdentifier;
        private readonly string _panelIdentifier;
        private readonly string _mobileDeviceIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserBasedLoginOperation" /> class.
        /// </summary>
        /// <param name="connection">The IConnection that will be used to send the command to the panel.</param>
        /// <param name="firmwareDriver">The IFirmwareDriver that will be used to create and decode the command and reply for this operation.</param>
        /// <param name="sessionLog">The SessionLog that will record this operation.</param>
        /// <param name="connectionPassword">The panel connection password.</param>
        /// <param name="userPasscode">The users passcode.</param>
        /// <param name="pushNotificationRegistrar">The push notification service registrar [APPLE, FIREBASE]</param>
        /// <param name="applicationIdentifier">The application identifier. Could be ios or android version number for example.</param>
        /// <param name="panelIdentifier">The panel identifier. A unique string used to identify each panel.</param>
        /// <param name="mobileDeviceIdentifier">The mobile device identifier. This is the unique identifier for this specific phones push notification service.</param>
        public UserBasedLoginOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, string connectionPassword, string userPasscode, PushNotificationRegistrar pushNotificationRegistrar, string applicationIdentifier, string panelIdentifier, string mobileDeviceIdentifier)
            : base(connection, firmwareDriver, sessionLog)
        {
            _connectionPassword = connectionPassword;
            _userPasscode = userPasscode;
            _pushNotificationRegistrar = pushNotificationRegistrar;
            _applicationIdentifier = applicationIdentifier;
            _panelIdentifier = panelIdentifier;
            _mobileDeviceIdentifier = mobileDeviceIdentifier;
        }

        /// <summary>
        /// Gets the data that should be sent to the panel to accomplish the operation.
        /// </summary>
        /// <returns>
        /// The data to be sent to the panel.
        /// </returns>
        public override byte[] GetCommand()
        {
            // The command carries both the connection password and the user passcode along with
            // the push registration details.
            var command = FirmwareDriver.UserBasedLoginCommand(_connectionPassword, _userPasscode, _panelIdentifier, _pushNotificationRegistrar, _applicationIdentifier, _mobileDeviceIdentifier);
            // Only the byte count is logged, and a null command is logged as 0 bytes.
            Logger.Info("UserBased Login Send: " + (command == null ? 0 : command.Length) + " bytes");
            return command;
        }

        /// <summary>
        /// Decodes the reply that was received from the panel after sending the questionString.
        /// </summary>
        /// <param name="reply">The byte array containing the reply that was received from the panel after sending the questionString.</param>
        /// <returns>An object of type IPanelAnswerType that contains the decoded data from the reply.</returns>
        public override IPanelReply DecodeReply(byte[] reply)
        {
            try
            {
                // The passcode is passed to the decoder along with the reply.
                var user = FirmwareDriver.DecodeUserBasedLoginReply(reply, _userPasscode);
                // Success always pairs with the user index from the decoded user.
                return new UserBasedLoginReply(ActionResults.Success, user.UserIndex);
            }
            catch(ConnectToPanelException cpx)
            {
                // PM901 panles will return a result when we send the userBasedLogin
                // command with the gen1 code. We know this happened so we can
                // tell the next layar we will try again after the panel has
                // booted up.
                return new UserBasedLoginReply(cpx.ActionResult, -1);
            }
            catch (Exception ex)
            {
                // Any other decoding failure is rethrown as ConnectToPanelException with the
                // original as its inner exception.
                throw new ConnectToPanelException("Error decoding UserBaseLoginReply", ex);
            }
        }

        /// <summary>
        /// Gets a string describing this operation to be displayed in a session log.
        /// </summary>
        public override string SessionLogDescription
        {
            get { return "User-based Login"; }
        }

        /// <summary>
        /// Gets the type of the operation.  INDIVIDUAL, MULTI_COMMAND
        /// </summary>
        /// <value>The type of the operation.</value>
        public override OperationTypes OperationType
        {
            get { return OperationTypes.INDIVIDUAL; }
        }

        /// <summary>
        /// Gets the name of the operation type.
        /// </summary>
        /// <value>The name of the operation type.</value>
        public override string OperationTypeName
        {
            get { return "UserBasedLogin"; }
        }
    }
}
