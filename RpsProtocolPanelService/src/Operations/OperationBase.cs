using System;
using System.Linq;
using System.Reflection;
using log4net;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace RpsProtocol.PanelService.Operations
{
    /// <summary>
    /// Base for Rps operations: Run sends the command and wraps the reply. Execute turns a timeout
    /// into a ConnectionLostReply and any other exception into an ExceptionReply. Two operations
    /// are equal when their type and arguments are.
    /// </summary>
    public abstract class OperationBase : IOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected readonly IOneStepConnection Connection;
        protected readonly IFirmwareDriver FirmwareDriver;
        protected readonly ISessionLog SessionLog;
        private readonly string _key;

        protected OperationBase(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, params object[] arguments)
        {
            Connection = connection as IOneStepConnection;
            FirmwareDriver = firmwareDriver;
            SessionLog = sessionLog;
            _key = GetType().Name + "(" + string.Join(",", arguments.Select(a => a is byte[] ? Utilities.PrintableByteArray((byte[])a) : Convert.ToString(a))) + ")";
        }

        public virtual OperationTypes OperationType { get { return OperationTypes.Request; } }

        public string OperationTypeName { get { return GetType().Name; } }

        protected abstract IPanelReply Run();

        public IPanelReply Execute()
        {
            try
            {
                return Run();
            }
            catch (ConnectionTimeoutException ex)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("Lost connection during operation {0}", OperationTypeName), ex);
                return new ConnectionLostReply(FirmwareDriver);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("Exception during operation {0}", OperationTypeName), ex);
                return new ExceptionReply(FirmwareDriver, ex, OperationTypeName);
            }
        }

        protected byte[] Send(byte commandCode, params byte[] data)
        {
            return Connection.SendAndReceive(FirmwareDriver.BuildCommand(OperationTypeName, commandCode, data), OperationTypeName);
        }

        /// <summary>
        /// An AckReply, or a NackReply when the panel refused the command.
        /// </summary>
        protected IPanelReply AckOrNack(byte[] reply)
        {
            var ackReply = new AckReply(reply, FirmwareDriver);
            return ackReply.ChecksumIsValid && ackReply.ResponseType == PanelResponseTypes.NAK ? new NackReply(reply, FirmwareDriver) : ackReply;
        }

        public override bool Equals(object obj)
        {
            return obj is OperationBase && ((OperationBase)obj)._key == _key;
        }

        public override int GetHashCode()
        {
            return _key.GetHashCode();
        }

        public override string ToString()
        {
            return _key;
        }
    }
}
