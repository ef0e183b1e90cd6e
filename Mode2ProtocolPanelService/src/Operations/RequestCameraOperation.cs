/*
 * Gets a camera's name and then its live-viewer data from the panel and combines them into a
 * CameraInfoReply. The two requests run in order on the same connection. Each is timed on
 * OperationTimeLogger and written to the session log with the response type taken from byte 2 of
 * the reply. A failed name request does not stop the operation: the name becomes a placeholder and
 * the data request still runs. The outer catch blocks turn failures of the data step into specific
 * reply types.
 */
using System;
using System.Reflection;
using System.Security.Authentication;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using Ssi.Utility.ExtensionMethods;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestCameraOperation : IOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private static readonly ILog OperationLogger = LogManager.GetLogger("OperationTimeLogger");

        private readonly IOneStepConnection _connection;
        private readonly IFirmwareDriver _firmwareDriver;
        private readonly ISessionLog _sessionLog;
        /// <summary>
        /// Cast to byte when both commands are built, so values above 255 wrap: camera 256 is sent
        /// as 0 and camera 300 as 44.
        /// </summary>
        private readonly int _cameraNumber;
        private readonly LanguageTypes _languageType;

        public RequestCameraOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, int cameraNumber, LanguageTypes languageType)
        {
            _connection = connection as IOneStepConnection;
            _firmwareDriver = firmwareDriver;
            _sessionLog = sessionLog;
            _cameraNumber = cameraNumber;
            _languageType = languageType;
        }

        public IPanelReply Execute()
        {
            try
            {
                string operationType = "Camera Name";
                OperationLogger.Info("Start {0} - {1}".Fmt(OperationTypeName, operationType));
                DateTime startDtm = DateTime.Now;
                string cameraName;

                try
                {
                    byte[] msg = _firmwareDriver.RequestCameraNameCommand((byte)_cameraNumber, _languageType);
                    _sessionLog.LogSend(msg, "{0} {1}".Fmt(operationType, _cameraNumber));
                    byte[] reply = _connection.SendAndReceive(msg);

                    // Reads byte 2 only when the reply has at least three bytes. A two-byte reply
                    // gives 1 < 2 and is logged as Invalid; a three-byte reply gives 2 < 2, which
                    // is false, so reply[2] is logged as a PanelResponseTypes value. A null reply
                    // throws here and is handled by the inner catch.
                    if (reply.Length - 1 < 2)
                    {
                        _sessionLog.LogReply(reply, "{0} Reply [{1}] ({2})".Fmt(operationType, _cameraNumber, PanelResponseTypes.Invalid));
                    }
                    else
                    {
                        _sessionLog.LogReply(reply, "{0} Reply [{1}] ({2})".Fmt(operationType, _cameraNumber, (PanelResponseTypes)reply[2]));
                    }
                    
                    cameraName = _firmwareDriver.DecodeCameraNameReply(reply);
                }
                catch (Exception ex)
                {
                    Logger.Error("Error executing Get Camera {0} Name".Fmt(_cameraNumber), ex);
                    cameraName = "Error Camera {0}".Fmt(_cameraNumber);
                }

                // Logged whether or not the name step failed, because it comes after the inner
                // catch.
                OperationLogger.Info("Completed {0} in {1}ms".Fmt(OperationTypeName, (DateTime.Now - startDtm).TotalMilliseconds));

                operationType = "Camera Data";
                OperationLogger.Info("Start {0} - {1}".Fmt(OperationTypeName, operationType));
                startDtm = DateTime.Now;
                // Unlike the name step, any exception from here on goes to the outer catch blocks,
                // and no CameraInfoReply is built.
                byte[] cdc = _firmwareDriver.RequestCameraLiveViewerDataCommand((byte)_cameraNumber);
                _sessionLog.LogSend(cdc, "{0} {1}".Fmt(operationType, _cameraNumber));
                byte[] replyCdc = _connection.SendAndReceive(cdc);

                if (replyCdc.Length - 1 < 2)
                {
                    _sessionLog.LogReply(replyCdc, "{0} Reply [{1}] ({2})".Fmt(operationType, _cameraNumber, PanelResponseTypes.Invalid));
                }
                else
                {
                    _sessionLog.LogReply(replyCdc, "{0} Reply [{1}] ({2})".Fmt(operationType, _cameraNumber, ((PanelResponseTypes)replyCdc[2])));
                }
                var cameraData = _firmwareDriver.DecodeCameraLiveViewerDataReply(replyCdc);
                var cameraInfoReply = new CameraInfoReply(_cameraNumber, cameraName, cameraData);
                OperationLogger.Info("Completed {0} in {1}ms".Fmt(OperationTypeName, (DateTime.Now - startDtm).TotalMilliseconds));

                return cameraInfoReply;
            }
            catch (UnauthorizedAccessException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Attempt to execute operation {0} was not authorized".Fmt(OperationTypeName), ex);
                }
                return new NotAuthorizedReply() { Message = OperationTypeName };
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
            catch (TimeoutException ex)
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
                return new PanelOperationFailedReply(this,ex);
            }
        }

        public OperationTypes OperationType
        {
            get { return OperationTypes.RequestCamera; }
        }

        public string OperationTypeName
        {
            get { return "RequestCamera"; }
        }
        /// <summary>
        /// Because * binds tighter than ^, this is (name hash * 397) XOR camera number, with
        /// overflow wrapping in the default unchecked context. For the same name, different camera
        /// numbers always give different hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return OperationTypeName.GetHashCode() * 397 ^ _cameraNumber.GetHashCode();
        }
        /// <summary>
        /// Camera 4, for example, gives "RequestCamera 4".
        /// </summary>
        public override string ToString()
        {
            return "{0} {1}".Fmt(OperationTypeName, _cameraNumber);
        }
    }
}
