using Ixdalin.Core.Enumerations;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// Panel status flags as the panel status reply gives them, in reply order.
    /// </summary>
    public class PanelStatus
    {
        public PanelStatus(PanelFirmwareVersion firmwareVersion, ProductIds productId, bool dualPhoneLines,
            bool resetPinLockedDown, bool d5200Responding, bool logThresholdExceeded, bool logOverflow,
            bool pointBusFailure, bool validLocalAccess, bool rfReceiveTrouble, bool failedToCallRps,
            bool userCodeTamper, bool sdiFailure, bool communicationsFailed, bool acFailure,
            BatteryStates batteryState, bool pifCrcFailure, bool phoneLineFailure, bool extraRfPoint)
        {
            FirmwareVersion = firmwareVersion;
            ProductId = productId;
            DualPhoneLines = dualPhoneLines;
            ResetPinLockedDown = resetPinLockedDown;
            D5200Responding = d5200Responding;
            LogThresholdExceeded = logThresholdExceeded;
            LogOverflow = logOverflow;
            PointBusFailure = pointBusFailure;
            ValidLocalAccess = validLocalAccess;
            RfReceiveTrouble = rfReceiveTrouble;
            FailedToCallRps = failedToCallRps;
            UserCodeTamper = userCodeTamper;
            SdiFailure = sdiFailure;
            CommunicationsFailed = communicationsFailed;
            AcFailure = acFailure;
            BatteryState = batteryState;
            PifCrcFailure = pifCrcFailure;
            PhoneLineFailure = phoneLineFailure;
            ExtraRfPoint = extraRfPoint;
        }

        public PanelFirmwareVersion FirmwareVersion { get; private set; }
        public ProductIds ProductId { get; private set; }
        public bool DualPhoneLines { get; private set; }
        public bool ResetPinLockedDown { get; private set; }
        public bool D5200Responding { get; private set; }
        public bool LogThresholdExceeded { get; private set; }
        public bool LogOverflow { get; private set; }
        public bool PointBusFailure { get; private set; }
        public bool ValidLocalAccess { get; private set; }
        public bool RfReceiveTrouble { get; private set; }
        public bool FailedToCallRps { get; private set; }
        public bool UserCodeTamper { get; private set; }
        public bool SdiFailure { get; private set; }
        public bool CommunicationsFailed { get; private set; }
        public bool AcFailure { get; private set; }
        public BatteryStates BatteryState { get; private set; }
        public bool PifCrcFailure { get; private set; }
        public bool PhoneLineFailure { get; private set; }
        public bool ExtraRfPoint { get; private set; }
    }
}
