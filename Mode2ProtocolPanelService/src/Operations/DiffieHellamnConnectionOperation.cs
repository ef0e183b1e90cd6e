/*
 * Runs the Diffie-Hellman key exchange that opens an encrypted panel connection, and returns a
 * connection reply instead of throwing. Execute first turns down a panel whose What-Are-You reply
 * names a different product or says it is busy with an iThing user. It then makes three exchanges
 * through the firmware driver: set up encryption, the public key command, and check encryption.
 * The connection's DiffieHellmanKeyService is the shared state: the driver builds each command
 * from it, and the panel's public key and salt from the first reply are written into it before the
 * session key is calculated. Each send and reply goes to the session log, and each expected
 * exception type becomes its own failure reply.
 */
using System;
using System.Reflection;
using System.Security.Authentication;
using Ixdalin.Core.Enumerations;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    public class DiffieHellamnConnectionOperation : IOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private static readonly ILog OperationLogger = LogManager.GetLogger("OperationTimeLogger");
        private readonly ISessionLog _sessionLog;
        private readonly IFirmwareDriver _firmwareDriver;
        /// <summary>
        /// Stored with `as`, so a connection that does not implement IOneStepConnection is held as
        /// null; Execute uses this field for both send methods and for EncryptionService.
        /// </summary>
        private readonly IOneStepConnection _connection;
        private readonly Mode2ConnectionUsers _mode2ConnectionUser;
        private readonly ProductIds _productId;
        /// <summary>
        /// Reply from an earlier What-Are-You exchange; Execute reads its ProductId and
        /// BusyWithIthing before any command is sent.
        /// </summary>
        private readonly WhatAreYouReply _whatAreYouReply;

        public DiffieHellamnConnectionOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, Mode2ConnectionUsers mode2ConnectionUser, ProductIds productId, WhatAreYouReply whatAreYouReply)
        {
            _connection = connection as IOneStepConnection;
            _productId = productId;
            _whatAreYouReply = whatAreYouReply;
            _mode2ConnectionUser = mode2ConnectionUser;
            _sessionLog = sessionLog;
            _firmwareDriver = firmwareDriver;
        }

        public IPanelReply Execute()
        {
            try
            {
                byte[] encryptionCmd;
                byte[] reply;

                // When the expected and received product ids differ, Execute returns
                // ConnectionFailed with both ids in the message, and no encryption command goes to
                // the panel.
                if (_whatAreYouReply.ProductId != _productId)
                {
                    var reply1 = new SuccessOrFailureReply(ActionResults.ConnectionFailed, PanelReplyTypes.Connection, this);
                    reply1.Message = "Wrong ProductId: Expected {0}, received {1}".Fmt(_productId, _whatAreYouReply.ProductId);
                    return reply1;
                }

                if(_whatAreYouReply.BusyWithIthing)
                {
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Unable to connect because another Application (iThing) user is already connected");
                    }
                    return new SuccessOrFailureReply(ActionResults.ApplicationAlreadyConnected, PanelReplyTypes.Connection, this) { Message = "ApplicationAlreadyConnected" };

                }

                // The setup command is built from the key service and the connection user; this
                // exchange and the public key exchange both go through ClearSendAndReceive.
                encryptionCmd = _firmwareDriver.SetUpEncryptionCommand(_connection.EncryptionService.DiffieHellmanKeyService, _mode2ConnectionUser);
                _sessionLog.LogSend(encryptionCmd, "SetUpEncryptionCommand");
                reply = _connection.ClearSendAndReceive(encryptionCmd);
                _sessionLog.LogReply(reply,"SetUpEncryption Reply");
                var setupEncrytionReply = _firmwareDriver.DecodeSetupEncryptionReply(reply);

                // A null decode means the setup reply could not be used; returning here leaves the
                // key service without the panel's public key and salt.
                if (setupEncrytionReply == null)
                {
                    return new SuccessOrFailureReply(ActionResults.EncryptionFailed, PanelReplyTypes.Connection, this) {Message = "Setup encryption failed"};
                }

                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Salt: {0}; PublicKey: {1}", Utilities.PrintableByteArray(setupEncrytionReply.Salt), Utilities.PrintableByteArray(setupEncrytionReply.PublicKey));
                }
                // Both values must be set before CalculatePrivateSessionKey, which runs next on
                // the same key service.
                _connection.EncryptionService.DiffieHellmanKeyService.PublicKeyB = setupEncrytionReply.PublicKey;
                _connection.EncryptionService.DiffieHellmanKeyService.Salt = setupEncrytionReply.Salt;

                if (Logger.IsInfoEnabled)
                {
                    Logger.InfoFormat("Calculating private key");
                }
                _connection.EncryptionService.DiffieHellmanKeyService.CalculatePrivateSessionKey();

                // Built only after the session key has been calculated, from the same key service.
                encryptionCmd = _firmwareDriver.PublicKeyCommand(_connection.EncryptionService.DiffieHellmanKeyService);
                _sessionLog.LogSend(encryptionCmd, "PublicKeyCommand");
                reply = _connection.ClearSendAndReceive(encryptionCmd);
                _sessionLog.LogReply(reply, "PublicKeyCommand Reply");
                bool publicKeyReply = _firmwareDriver.DecodePublicKeyReply(reply);

                if (!publicKeyReply)
                {
                    return new SuccessOrFailureReply(ActionResults.EncryptionFailed, PanelReplyTypes.Connection, this) { Message = "Public Key failed" };
                }

                encryptionCmd = _firmwareDriver.CheckEncryptionCommand(_connection.EncryptionService.DiffieHellmanKeyService);
                _sessionLog.LogSend(encryptionCmd, "CheckEncryptionCommand");
                // This is the only exchange that uses SendAndReceive instead of
                // ClearSendAndReceive, and the only one sent after the session key exists; the
                // driver's decode of the reply is used directly as the action result.
                reply = _connection.SendAndReceive(encryptionCmd);
                _sessionLog.LogReply(reply, "CheckEncryptionCommand Reply");
                return new SuccessOrFailureReply(_firmwareDriver.DecodeCheckEncryptionReply(reply), PanelReplyTypes.Connection, this) {Message = "Check Encryption"};
            }
            catch (UnauthorizedAccessException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Attempt to execute operation {0} was not authorized".Fmt(OperationTypeName),ex);
                }
                return new NotAuthorizedReply() {Message = OperationTypeName};
            }
            catch (AuthenticationException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Attempt to authorize passcode failed", ex);
                }
                return new AuthenticationFailedReply();
            }
            catch (ConnectionTimeoutException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Lost connection during operation {0}".Fmt(OperationTypeName), ex);
                }
                return new ConnectionLostReply();
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Exception during operation {0}".Fmt(OperationTypeName), ex);
                }
                return new PanelOperationFailedReply(this, ex);
            }
        }

        public OperationTypes OperationType
        {
            get { return OperationTypes.DiffieHellmanConnection; }
        }

        public string OperationTypeName
        {
            get { return "DiffieHellmanConnection"; }
        }
    }
}
