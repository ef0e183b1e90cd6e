/*
 * Reads panel health flags from the status reply payload. Each property decodes its value from
 * ReplyDetails.ReplyData on every access, with no caching. The byte numbers in the comments above
 * the properties are 1-based, so byte 5 is ReplyData[4]. Only the first 7 payload bytes are read,
 * and the getters throw if the payload is shorter. DebugDescription lays out a subset of the
 * values one per line between rule lines, and ToString returns that same text.
 */
using Ixdalin.Core.Enumerations;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using ServiceModel.Model;
using Ssi.Utility;

namespace RpsProtocol.PanelService.PanelReplies
{
    public class PanelStatusReply : PanelReplyBase
    {
        public PanelStatusReply(byte[] encryptedDataMessage, IFirmwareDriver firmwareDriver) : base(encryptedDataMessage, firmwareDriver)
        {
        }

        // 1 - 3
        public PanelFirmwareVersion FirmwareVersion
        {
            // Payload bytes 0 to 2 are handed to PanelFirmwareVersion as they are.
            get { return new PanelFirmwareVersion(ReplyDetails.ReplyData.ExtractBytes(0,3));}
        }

        // 4
        public ProductIds ProductId
        {
            // Cast without a range check, so a byte with no matching ProductIds member still
            // yields that numeric value.
            get { return (ProductIds) ReplyDetails.ReplyData[3]; }
        }

        // 5
        public bool DualPhoneLines
        {
            // Byte 5 carries three flags, in bits 0x40, 0x20 and 0x10; its other bits are not
            // read.
            get { return ((ReplyDetails.ReplyData[4] & 0x40) == 0x40); }
        }

        // 5
        public bool D5200Responding
        {
            get { return ((ReplyDetails.ReplyData[4] & 0x20) == 0x20); }
        }

        // 5
        public bool ResetPinLockedDown
        {
            get { return ((ReplyDetails.ReplyData[4] & 0x10) == 0x10); }
        }

        // 6
        public bool LogThresholdExceeded
        {
            // Byte 6 uses all eight bits, one flag each, from 0x80 down to 0x01.
            get { return ((ReplyDetails.ReplyData[5] & 0x80) == 0x80); }
        }

        // 6
        public bool LogOverflow
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x40) == 0x40); }
        }

        // 6
        public bool PointBusFailure
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x20) == 0x20); }
        }

        // 6
        public bool ValidLocalAccess
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x10) == 0x10); }
        }

        // 6
        public bool RfReceiveTrouble
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x08) == 0x08); }
        }

        // 6
        public bool FailedToCallRps
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x04) == 0x04); }
        }

        // 6
        public bool UserCodeTamper
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x02) == 0x02); }
        }

        // 6
        public bool SdiFailure
        {
            get { return ((ReplyDetails.ReplyData[5] & 0x01) == 0x01); }
        }

        // 7
        public bool CommunicationsFailed
        {
            // Byte 7 mixes single-bit flags with the two-bit battery field at 0x18.
            get { return ((ReplyDetails.ReplyData[6] & 0x80) == 0x80); }
        }

        // 7
        public bool EquipmentFailed
        {
            get { return ((ReplyDetails.ReplyData[6] & 0x40) == 0x40); }
        }

        // 7
        public bool AcFailure
        {
            get { return ((ReplyDetails.ReplyData[6] & 0x20) == 0x20); }
        }

        // 7
        public BatteryStates BatteryState
        {
            get
            {
                // The mask keeps bits 3 and 4: 0x00 means no battery, 0x08 okay and 0x10 low
                // voltage. With both bits set (0x18), the value falls through to Unknown. For
                // example, byte 0x2A masks to 0x08, giving BatteryOkay.
                if ((ReplyDetails.ReplyData[6] & 0x18) == 0x00) return BatteryStates.BatteryNotPresent;
                if ((ReplyDetails.ReplyData[6] & 0x18) == 0x08) return BatteryStates.BatteryOkay;
                if ((ReplyDetails.ReplyData[6] & 0x18) == 0x10) return BatteryStates.BatteryLowVoltage;
                return BatteryStates.Unknown;
            }
        }

        // 7
        public bool PifCrcFailure
        {
            get { return ((ReplyDetails.ReplyData[6] & 0x04) == 0x04); }
        }

        // 7
        public bool PhoneLineFailure
        {
            get { return ((ReplyDetails.ReplyData[6] & 0x02) == 0x02); }
        }

        // 7
        public bool ExtraRfPoint
        {
            get { return ((ReplyDetails.ReplyData[6] & 0x01) == 0x01); }
        }

        protected override void ValidateReply()
        {
            // Requires a length byte of 15 along with the checksum and the response code.
            // ChecksumIsValid is tested first, so an empty message never reaches
            // ReplyMessageLength.
            MessageIsValid = (ChecksumIsValid && ResponseType == PanelResponseTypes.OutputStatusReply && ReplyMessageLength == 15);
        }

        public override string DebugDescription()
        {
            var desc = "Panel Status";
            desc += "\n==============================";
            // Each line is a label followed by the value's default string form, for example "AC
            // Failure: True".
            desc += string.Format("\nFirmware Version: {0}", FirmwareVersion);
            desc += string.Format("\nPanel Type: {0}", ProductId);
            desc += string.Format("\nUser Tamper: {0}", UserCodeTamper);
            desc += string.Format("\nValid Local Access: {0}", ValidLocalAccess);
            desc += string.Format("\nPoint Bus Failure: {0}", PointBusFailure);
            desc += string.Format("\nSDI Failure: {0}", SdiFailure);
            desc += string.Format("\nReset Pin Locked Down: {0}", ResetPinLockedDown);
            desc += string.Format("\nPIF CRC Failure: {0}", PifCrcFailure);
            desc += string.Format("\nAC Failure: {0}", AcFailure);
            desc += string.Format("\nBattery State: {0}", BatteryState);
            desc += string.Format("\nLog Threshold Exceeded: {0}", LogThresholdExceeded);
            desc += string.Format("\nLog Overflow: {0}", LogOverflow);
            desc += "\n==============================";

            return desc;
        }

        public override ReplyTypes ReplyType
        {
            get { return (MessageIsValid) ? ReplyTypes.PanelStatusReply : ReplyTypes.Unknown; }
        }

        public override string ToString()
        {
            return DebugDescription();
        }
    }
}
