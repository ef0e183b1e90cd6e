namespace Mode2Protocol.PanelService.Operations
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using log4net;
    using Mode2Protocol.PanelService.Enumerations;
    using Mode2Protocol.PanelService.Interfaces;
    using Mode2Protocol.PanelService.PanelReplies;
    using ServiceModel.Enumerations;
    using ServiceModel.Interfaces;
    using Ssi.Utility.ExtensionMethods;

    /// <summary>
    /// Operation for arming areas, then forcing an arm if the first attempt failed
    /// </summary>
    public class StayArmThenForceStayArmOperation : MultiCommandOperationBase
    {
        private readonly List<int> _areaNumbers;
        private readonly PanelFamily _panelFamily;

        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="StayArmThenForceStayArmOperation" /> class.
        /// </summary>
        /// <param name="connection">The IConnection that will be used to send the command to the panel.</param>
        /// <param name="firmwareDriver">The IFirmwareDriver that will be used to create and decode the command and reply for this operation.</param>
        /// <param name="sessionLog">The SessionLog that will record this operation.</param>
        /// <param name="areaNumbers">The area numbers.</param>
        /// <param name="panelFamily">The PanelFamily of the current panel</param>
        public StayArmThenForceStayArmOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog, List<int> areaNumbers, PanelFamily panelFamily)
            : base(connection, firmwareDriver, sessionLog)
        {
            // An empty list is rejected here so both arm attempts always name at least one area;
            // the list is kept by reference, not copied.
            if (areaNumbers == null || areaNumbers.Count == 0)
            {
                throw new System.ArgumentException("StayArmThenForceStayArmOperation must receive at least one area.");
            }

            _areaNumbers = areaNumbers;
            _panelFamily = panelFamily;
        }

        /// <summary>
        /// Run commands in the MultiCommand
        /// </summary>
        /// <returns>
        /// The reply object that will be given to the service call.
        /// </returns>
        public override IPanelReply RunCommands()
        {
            // Force stay arm is sent only when the plain stay arm does not return Success, so at
            // most two commands go to the panel per run.
            ActionResults armStayResult = AttemptStayArm();
            if (armStayResult != ActionResults.Success)
            {
                // The forced result replaces the first one, so the reply reports the outcome of
                // the last attempt only.
                armStayResult = AttemptForceStayArm();
            }

            // The reply type is ArmThenForceArmAreas whichever attempt produced the result.
            return new SuccessOrFailureReply(armStayResult, PanelReplyTypes.ArmThenForceArmAreas, this);
        }

        /// <summary>
        /// Gets a string describing this operation to be displayed in a session log.
        /// </summary>
        public override string SessionLogDescription
        {
            get { return "StayArmThenForceStayArm"; }
        }

        /// <summary>
        /// Attempt to force arm the panel
        /// </summary>
        /// <returns>The action result</returns>
        private ActionResults AttemptForceStayArm()
        {
            // Gen3 panels get the audible force stay arm; every other family gets the silent
            // variant.
            byte[] armAreasCommand = FirmwareDriver.ArmAreasCommand(_panelFamily == PanelFamily.Gen3 ? AreaArmTypes.ForceStayArm : AreaArmTypes.ForceStayArmSilent, _areaNumbers);
            SessionLog.LogSend(armAreasCommand, "{0} [{1}]".Fmt("Force Stay Arm", _areaNumbers.ToCommaString()));
            byte[] armAreasReply = Connection.SendAndReceive(armAreasCommand, "{0} [{1}]".Fmt("Force Stay Arm", _areaNumbers.ToCommaString()));

            // Replies shorter than three bytes have no response code at index 2, so they are
            // logged as Invalid instead of indexing past the end.
            if (armAreasReply.Length < 3)
            {
                SessionLog.LogReply(armAreasReply, "{0} Reply [{1}] ({2})".Fmt("Force Stay Arm", _areaNumbers.ToCommaString(), PanelResponseTypes.Invalid));
            }
            else
            {
                // The third byte of the reply is read as the panel response code only for logging;
                // the result itself comes from the firmware driver.
                SessionLog.LogReply(armAreasReply, "{0} Reply [{1}] ({2})".Fmt("Force Stay Arm", _areaNumbers.ToCommaString(), (PanelResponseTypes)armAreasReply[2]));
            }

            return FirmwareDriver.DecodeArmAreasReply(armAreasReply);
        }

        /// <summary>
        /// Attempt to stay arm the panel
        /// </summary>
        /// <returns>The action result</returns>
        private ActionResults AttemptStayArm()
        {
            // Same family rule as the forced attempt: Gen3 uses the audible stay arm, other
            // families the silent one.
            byte[] armAreasCommand = FirmwareDriver.ArmAreasCommand(_panelFamily == PanelFamily.Gen3 ? AreaArmTypes.StayArm : AreaArmTypes.StayArmSilent, _areaNumbers);
            SessionLog.LogSend(armAreasCommand, "{0} [{1}]".Fmt("Stay Arm", _areaNumbers.ToCommaString()));
            byte[] armAreasReply = Connection.SendAndReceive(armAreasCommand, "{0} [{1}]".Fmt("Stay Arm", _areaNumbers.ToCommaString()));

            // Guards the index 2 read below against short replies.
            if (armAreasReply.Length < 3)
            {
                SessionLog.LogReply(armAreasReply, "{0} Reply [{1}] ({2})".Fmt("Stay Arm", _areaNumbers.ToCommaString(), PanelResponseTypes.Invalid));
            }
            else
            {
                SessionLog.LogReply(armAreasReply, "{0} Reply [{1}] ({2})".Fmt("Stay Arm", _areaNumbers.ToCommaString(), (PanelResponseTypes)armAreasReply[2]));
            }

            return FirmwareDriver.DecodeArmAreasReply(armAreasReply);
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
            get { return "StayArmThenForceStayArm"; }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            int hashCode = OperationTypeName.GetHashCode();
            // Folds each area number in list order, so the same areas in a different order give a
            // different hash. For areas [1, 2] starting from h: ((h*397)^1)*397^2.
            hashCode = _areaNumbers.Aggregate(hashCode, (current, areaNumber) => (current * 397) ^ areaNumber.GetHashCode());

            // A fixed suffix mixed in last, so this hash differs from one built over the same
            // areas without it.
            hashCode = (hashCode * 397) ^ "ArmThenForceArm".GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance. For the purposes of logging, this method will be overridden with a more detailed summary of the command eg. SetDateAndTimeOperation GetData10023WithValues: 2011, June, 6, Monday, 17, 14, 59
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Example: areas 1, 2 and 3 give "StayArmThenForceStayArm " followed by the comma
            // string of the list.
            return "{0} {1}".Fmt(OperationTypeName, _areaNumbers.ToCommaString());
        }
    }
}
