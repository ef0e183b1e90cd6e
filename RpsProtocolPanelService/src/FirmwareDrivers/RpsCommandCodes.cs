namespace RpsProtocol.PanelService.FirmwareDrivers
{
    /// <summary>
    /// Command codes of the Rps frames (byte 3 of a request).
    /// </summary>
    public static class RpsCommandCodes
    {
        public const byte GetChallenge = 0x01;       // [userType] → 4 challenge bytes
        public const byte ChallengeResponse = 0x02;  // [4 bytes: challenge XOR passcode bytes] → ACK
        public const byte Login = 0x03;              // [passcode 3 bytes][data lock 2 bytes, optional] → ACK
        public const byte DataLock = 0x04;           // → [lockHi][lockLo][pif version]
        public const byte PifItemSubitem = 0x05;     // [item][subitem] → item bytes
        public const byte AuthenticateUser = 0x06;   // [passcode ASCII] → [valid][idxHi][idxLo]
        public const byte Hangup = 0x0F;
        public const byte PanelStatus = 0x10;
        public const byte PanelTime = 0x11;          // → [MM DD YY hh mm PM]
        public const byte SetPanelTime = 0x12;       // [MM DD YY hh mm PM] → ACK
        public const byte PanelTest = 0x13;
        public const byte AreaStatus = 0x20;         // → 6 bytes per area
        public const byte ArmAreasExitDelay = 0x21;  // [area bitmask, MSB first] → ACK
        public const byte DisarmAreas = 0x22;
        public const byte SilenceBells = 0x23;
        public const byte PointMetadata = 0x30;      // [block] → 8 points × 20 bytes
        public const byte PointStatus = 0x31;        // [block] → 8 points × 4 bytes
        public const byte FaultedPoints = 0x32;      // [area bitmask] → point numbers + 1 trailing byte
        public const byte UserMetadata = 0x33;       // [block] → UsersPerBlock names
        public const byte OutputStatus = 0x40;       // → 32-byte bitmap, bit 0 of byte 0 = output 1
        public const byte SetOutput = 0x41;          // [output][1 on | 0 off] → ACK
        public const byte DoorStatus = 0x50;         // → 8 doors × 2 bytes
        public const byte DoorAction = 0x51;         // [door][1 cycle, 2 unlock, 3 lock, 4 secure, 5 unsecure] → ACK
        public const byte BuzzKeypads = 0x60;        // [keypad bitmask] → ACK
        public const byte DisplayKeypadText = 0x61;  // [mask length][mask][text] → ACK
    }
}
