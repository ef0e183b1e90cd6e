using System;

namespace Ixdalin.FeatureBits
{
    /// <summary>
    /// Pushed Information Element flags, each a distinct power of two; the comment bit numbers
    /// count from 1, so flag 0x01 is called Bit 1.
    /// </summary>
    [Flags]
    public enum Pies
    {
        /// <summary>
        /// Zero value meaning no PIE support; HasFlag(None) is always true, so compare for
        /// equality.
        /// </summary>
        None = 0x00,                // Bit 0 - Support nothing near handling of PIEs
        ConfidenceMessages = 0x01,  // Bit 1 - Support Confidence Messages
        EventSummaries = 0x02,      // Bit 2 - Support Event Summaries
        EventLogs = 0x04,           // Bit 3 - Supports Event Logs
        ConfigurationChanges = 0x08,// Bit 4 - Supports Configuration Changes
        AreaState = 0x10,           // Bit 5 - Supports Area States
        ReadyToArmState = 0x20,     // Bit 6 - Supports Ready To Arm States
        OutputState = 0x40,         // Bit 7 - Supports Outputs States
        DoorState = 0x80,           // Bit 8 - Supports Door States
        /// <summary>
        /// From here values go beyond one byte, so this set does not fit in a byte; 0x100 is the
        /// ninth flag.
        /// </summary>
        PointState = 0x100,         // Bit 9 - Supports Point States
        RequestWalkTest = 0x200,    // Bit 10 - Supports Request Walk Test
        SystemState = 0x400,        // Bit 11 - Supports System States
        /// <summary>
        /// Reports a panel mode rather than a supported message type, unlike the other flags; the
        /// member name spelling must stay as it is for callers.
        /// </summary>
        WirelessLeareMode = 0x800,  // Bit 12 - Is the Panel in Wireless Learn Mode?
        /// <summary>
        /// Highest flag, 0x1000; all flags together come to 0x1FFF.
        /// </summary>
        ExtendedPointState = 0x1000 // Bit 13 - Supports Extended Point States
    }
}
