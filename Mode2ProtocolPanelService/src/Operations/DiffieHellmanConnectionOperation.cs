using log4net;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Enumeratioins;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
  /// <summary>
  /// This is an operation that works like the UserBasedLoginOperation. However, it is used
  /// when panel encryption is enabled. First, the Diffie-Hellman key exchange is made, which gives
  /// the connection an encryption key. Then, a good token is sent to the panel.
  /// </summary>
  public class DiffieHellmanConnectionOperation : MultiCommandOperationBase
  {
    private static readonly ILog Logger =
      LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

    private static readonly ILog OperationLogger = LogManager.GetLogger("OperationTimeLogger");

    /// <summary>
    /// The user that is connecting to the panel: Admin, End, or Spare
    /// </summary>
    private readonly Mode2ConnectionUsers _mode2ConnectionUser;

    /// <summary>
    /// The product ID of the panel device. The device record was looked up based on this ID.
    /// </summary>
    private readonly ProductIds _productId;

    /// <summary>
    /// The passcode that typed in by the user for this panel.
    /// </summary>
    private readonly string ConnectionPasscode;

    /// <summary>
    /// Result of the earlier WhatAreYou request; its product ID and busy bits decide which login
    /// path RunCommands takes.
    /// </summary>
    private readonly WhatAreYouReply _whatAreYouReply;

    private readonly PushNotificationRegistrar _pushNotificationRegistrar;
    private readonly string _applicationIdentifier;
    private readonly string _panelIdentifier;
    private readonly string _mobileDeviceIdentifier;

    /// <summary>
    /// The device record is both the source of any saved token and where a new token is written
    /// back.
    /// </summary>
    private readonly Device _device;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="connection">The connection that was opened by the ConnectToPanelOperation</param>
    /// <param name="firmwareDriver">The firmware driver on which to decode the sequences.</param>
    /// <param name="sessionLog">Keeps a copy of the sends and receives to the panel in a text file</param>
    /// <param name="mode2ConnectionUser">The type of Mode 2 user attempting connection.</param>
    /// <param name="connectionPasscode">The passcode that was typed by the user when trying to connect
    /// to the panel.</param>
    /// <param name="device">The device record to which we are going to connect</param>
    public DiffieHellmanConnectionOperation(IConnection connection, IFirmwareDriver firmwareDriver,
      ISessionLog sessionLog, Mode2ConnectionUsers mode2ConnectionUser, string connectionPasscode, Device device,
      WhatAreYouReply whatAreYouReply, PushNotificationRegistrar pushNotificationRegistrar, string applicationIdentifier, string mobileDeviceIdentifier)
      : base(connection, firmwareDriver, sessionLog)
    {
      _productId = device.ProductId;
      ConnectionPasscode = connectionPasscode;
      _whatAreYouReply = whatAreYouReply;
      _mode2ConnectionUser = mode2ConnectionUser;
      _pushNotificationRegistrar = pushNotificationRegistrar;
      _panelIdentifier = device.UId;
      _applicationIdentifier = applicationIdentifier;
      _mobileDeviceIdentifier = mobileDeviceIdentifier;
      _device = device;
    }

    /// <summary>
    /// Run several commands. Establish the connects. Make the Diffie-Hellman key exchange. Send a token
    /// if one has been saved.
    /// </summary>
    /// <returns>The reply will be SuccessOrFailureReply with and ActionResult.</returns>
    public override IPanelReply RunCommands()
    {
      // First see if this is an Enterprise panel that has pre-DH encryption turned on. The
      // existence of EncryptionDescription in the reply means it is on.
      if (_whatAreYouReply.ProductId != _productId)
      {
        // This case can happen when two panels are setup on the app. A test scenario has
        // the same panel identifier for both panels, but the product ID is different. Without
        // this check, the second panel processed would adopt the Enterprise encryption based on
        // the results of the WhatAreYou request, and label that panel as an Enterprise panel.
        // In this case, wrong password would probably occur.

        var reply = new SuccessOrFailureReply(ActionResults.Failure, PanelReplyTypes.Connection, this)
        {Message = SsiExtensionMethods.Fmt("Wrong ProductId: Expected {0}, received {1}", _productId, _whatAreYouReply.ProductId)};
        return reply;
      }
      else if (_whatAreYouReply.BusyWithIthing)
      {
        if (Logger.IsInfoEnabled)
        {
          Logger.Info("Unable to connect because another Application (iThing) user is already connected");
        }
        return new SuccessOrFailureReply(ActionResults.ApplicationAlreadyConnected, PanelReplyTypes.Connection, this)
          {Message = "ApplicationAlreadyConnected"};
      }
      ActionResults results = ActionResults.Failure;
      // See if we can use the key to authenticate the connection.
      bool success = false;

      // When the busy token bit is set, the saved token is tried first so that a full key exchange
      // can be skipped.
      if (_whatAreYouReply.BusyTokenBit)
      {
        // All arguments are BASE64 strings
        Connection.EncryptionService.DiffieHellmanKeyService.LoadTokenFromDeviceDB(_device.Token_SessionEncryptKey, _device.Token_TxIv, _device.Token_RxIv, _device.ToKen_TxSeqNo, _device.ToKen_RxSeqNo);
        
        Logger.Info(SsiExtensionMethods.Fmt("BusyTokenBit set, run CheckTokenCommand cmd os:{0}, uId:{1}, appid:{2}, mid:{3}", _pushNotificationRegistrar, _panelIdentifier, _applicationIdentifier, _mobileDeviceIdentifier));
        byte[] checkTokenCommand = FirmwareDriver.CheckTokenCommand(Connection.EncryptionService.DiffieHellmanKeyService, _pushNotificationRegistrar, _panelIdentifier, _applicationIdentifier, _mobileDeviceIdentifier);
        SessionLog.LogSend(checkTokenCommand, "CheckTokenCommand");
        // CheckToken is sent unencrypted, because the restored key has not yet been proven to
        // match the panel.
        byte[] reply = Connection.ClearSendAndReceive(checkTokenCommand, "CheckTokenCommand");
        SessionLog.LogReply(reply, "CheckTokenCommand Reply");
        results = FirmwareDriver.DecodeCheckTokenReply(reply);

        /* Need to encrypt if we reloaded key */
        if (_device.Token_SessionEncryptKey?.Length >= 16)
        {
          if (results == ActionResults.KeyExchanged) // 255
          {
            byte[] checkEncryptionCommand =
              FirmwareDriver.CheckEncryptionCommand(Connection.EncryptionService.DiffieHellmanKeyService);
            SessionLog.LogSend(checkEncryptionCommand, "CheckEncryptionCommand");
            // This send passes true as an extra argument, unlike the CheckEncryption send at the
            // end of the full exchange.
            byte[] decryptionReply = Connection.SendAndReceive(checkEncryptionCommand, "CheckEncryptionCommand", true);
            SessionLog.LogReply(decryptionReply, "CheckEncryptionCommand Reply");
            results = FirmwareDriver.DecodeCheckEncryptionReply(decryptionReply);
          }
        }
        else
        {
          results = ActionResults.Failure;
        }
        // If CheckEncryption fail we need to setup encryption again > 
        if (results != ActionResults.KeyExchanged)
        {
          Connection.EncryptionService.DiffieHellmanKeyService.re_start();
        }
      }
      // Only a confirmed token (bit set and KeyExchanged) skips the exchange; every other path,
      // including no token bit, does the full setup.
      if (_whatAreYouReply.BusyTokenBit && results == ActionResults.KeyExchanged)
      {
        // skip all the rest
      }
      else
      {
        // Get panel encryption command
        byte[] setupEncryptionCommand = FirmwareDriver.SetUpEncryptionCommand(Connection.EncryptionService.DiffieHellmanKeyService, _mode2ConnectionUser);
        SessionLog.LogSend(setupEncryptionCommand, "SetUpEncryptionCommand");
        // Send command and get reply
        byte[] reply = Connection.ClearSendAndReceive(setupEncryptionCommand, "SetUpEncryptionCommand");
        SessionLog.LogReply(reply, "SetUpEncryption Reply");
        // Decode panel encryption reply (22 bytes)
        SetupEncrytionReply panelEncryption = FirmwareDriver.DecodeSetupEncryptionReply(reply);
        if (panelEncryption == null)
        {
          return new SuccessOrFailureReply(ActionResults.Failure, PanelReplyTypes.Connection, this)
            {Message = "Setup encryption failed"};
        }
        if (Logger.IsInfoEnabled)
        {
          Logger.InfoFormat("Salt: {0}; PublicKey: {1}", Utilities.PrintableByteArray(panelEncryption.Salt),
            Utilities.PrintableByteArray(panelEncryption.PublicKey));
        }
        //  * Store Panel salt & public key
        Connection.EncryptionService.DiffieHellmanKeyService.PublicKeyB = panelEncryption.PublicKey;
        Connection.EncryptionService.DiffieHellmanKeyService.Salt = panelEncryption.Salt;
        //  * Generate session key using stored salt and PK from panel
        if (Logger.IsInfoEnabled)
        {
          Logger.InfoFormat("Calculating private key");
        }
        Connection.EncryptionService.DiffieHellmanKeyService.CalculatePrivateSessionKey();
        // Get public key command based on current salt & PK
        setupEncryptionCommand = FirmwareDriver.PublicKeyCommand(Connection.EncryptionService.DiffieHellmanKeyService);
        SessionLog.LogSend(setupEncryptionCommand, "PublicKeyCommand");
        // Send PK command and get reply
        reply = Connection.ClearSendAndReceive(setupEncryptionCommand, "PublicKeyCommand");
        SessionLog.LogReply(reply, "PublicKeyCommand Reply");
        // Decode public key PK reply (20 bytes)
        bool replyValid = FirmwareDriver.DecodePublicKeyReply(reply);
        if (!replyValid)
        {
          return new SuccessOrFailureReply(ActionResults.Failure, PanelReplyTypes.Connection, this)
            {Message = "Public Key failed"};
        }
        // success marks only that a fresh exchange was done, so the token is saved only after a
        // new key and never again after a restored one.
        success = true;
        byte[] checkEncryptionCommand = FirmwareDriver.CheckEncryptionCommand(Connection.EncryptionService.DiffieHellmanKeyService);
        SessionLog.LogSend(checkEncryptionCommand, "CheckEncryptionCommand");
        // The first send after key setup goes through the encrypting path, so a KeyExchanged
        // result confirms that both sides derived the same key.
        reply = Connection.SendAndReceive(checkEncryptionCommand, "CheckEncryptionCommand");
        SessionLog.LogReply(reply, "CheckEncryptionCommand Reply");
        results = FirmwareDriver.DecodeCheckEncryptionReply(reply);
      }
      string _apk;
      byte[] _Txiv;
      byte[] _Rxiv;
      // The token is kept only when the panel uses the token bit; otherwise nothing is written to
      // the device record.
      if (success && results == ActionResults.KeyExchanged && _whatAreYouReply.BusyTokenBit)
      {
        // Store token info on the device record.
        byte txSeq = 0;
        byte rxSeq = 0;
        Connection.EncryptionService.DiffieHellmanKeyService.StoreTokenToDevice(
          out _apk, out _Txiv, out _Rxiv, out txSeq, out rxSeq);
        _device.Token_SessionEncryptKey = _apk;
        _device.Token_TxIv = _Txiv;
        _device.Token_RxIv = _Rxiv;
        _device.ToKen_TxSeqNo = txSeq;
        _device.ToKen_RxSeqNo = rxSeq;

        // The updated token fields are written through the account manager so the next connection
        // can try the token path.
        IAccountManager accountManager = AccountManagerFactory.Make(false, "");
        accountManager.UpdateDeviceTokenData(new UpdateDeviceRequest(_device));
      }
      return new SuccessOrFailureReply(results, PanelReplyTypes.Connection, this){Message = "Check Encryption"};
    }

    /// <summary>
    /// Used for logging
    /// </summary>
    public override string SessionLogDescription
    {
      get { return "DiffieHellmannConnection"; }
    }

    /// <summary>
    /// Gets the type of the operation for keeping records about what kind of
    /// operations are being performed on remote panels.
    /// </summary>
    public override OperationTypes OperationType
    {
      get { return OperationTypes.Connection; }
    }

    /// <summary>
    /// Used by the monitoring system.
    /// </summary>
    public override string OperationTypeName
    {
      get { return "DiffieHellmanConnection"; }
    }
  }
}
