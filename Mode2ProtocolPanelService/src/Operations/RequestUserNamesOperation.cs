/*
 * Requests a page of configured user names beginning at a given user number and returns the
 * decoded summaries in a UserNamesReply. The starting number is the only state: it goes into the
 * command, the log text, the hash and ToString. How many users one reply covers is left to the
 * firmware driver.
 */
using System.Collections.Generic;
using log4net;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.Model;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public class RequestUserNamesOperation : OperationBase
    {
        private readonly int _startingUserNumber;
       
        public RequestUserNamesOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog,int startingUserNumber) : base(connection, firmwareDriver, sessionLog)
        {
            _startingUserNumber = startingUserNumber;
        }

        public override byte[] GetCommand()
        {
            return FirmwareDriver.RequestConfiguredUserTextCommand(_startingUserNumber);
        }

        public override IPanelReply DecodeReply(byte[] reply)
        {
            // The Protocol1 decoder is used for this reply, and the list it returns is passed
            // straight into the reply.
            List<UserSummary> results = FirmwareDriver.DecodeProtocol1ConfiguredUserTextReply(reply);
            return new UserNamesReply(results);
        }

        public override string SessionLogDescription
        {
            get { return string.Format("Request Configured User Names starting at {0}",_startingUserNumber); }
        }

        public override OperationTypes OperationType
        {
            get { return OperationTypes.QuickConfiguration; }
        }

        public override string OperationTypeName
        {
            get { return "RequestConfiguredUserNames"; }
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, starting user 17 with base hash h gives (h*397)^17.
                return (base.GetHashCode() * 397) ^ _startingUserNumber.GetHashCode();
            }
        }

        public override string ToString()
        {
            // For start 17 this reads "RequestConfiguredUserNames 17".
            return "{0} {1}".Fmt(OperationTypeName, _startingUserNumber);
        }
    }
}
