/*
 * Holds the numeric command codes, one constant for each panel command. Values are written in hex
 * or in decimal and are listed out of numeric order, so check the values themselves before adding
 * a code. As declared, no two constants share a value.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public static class PanelCommands
    {
        /// <summary>
        /// Codes 0x01 to 0x04 run in sequence, and the session and login codes continue from 0x05.
        /// </summary>
        public const int WhatAreYouCommandCode = 0x01;
        public const int SetupEncryptionCommandCode = 0x02;
        public const int PublicKeyCommand = 0x03;
        public const int CheckEncryptionCommand = 0x04;

        public const int TerminateSessionCommandCode = 0x05;
        public const int TcpTlsLoginCommandCode = 0x06;
        public const int RequestPermissionForPanelAction = 0x07;
        public const int RequestAllowedAreasForAreaAction = 0x09;
        public const int RequestAllowedDoorsForDoorAction = 0x0A;
        public const int RequestPermissionForOutputAction = 0x0B;
        public const int RequestAllowedPointsForPointAction = 0x0C;
        /// <summary>
        /// This code is out of place: 0x08 falls numerically between 0x07 and 0x09 above.
        /// </summary>
        public const int RequestAlarmMemorySummary = 0x08;
        public const int RequestAlarmMemoryDetail = 0x23;
        public const int SetPanelTimeCommandCode = 0x11;
        public const int RequestPanelTimeCommandCode = 0x12;
        public const int RequestPanelCapacitiesCommandCode = 0x1F;
        public const int RequestPanelStatusCommandCode = 0x20;
        public const int ResetSensorsCommand = 0x18;
        public const int SilenceBellsCommandCode = 0x19;
        public const int RequestConfiguredAreasCommandCode = 0x24;
        public const int RequestAreaAuthoritiesCommandCode = 0x25;
        public const int RequestAreaStatusCommandCode = 0x26;
        public const int ArmAreasCommandCode = 0x27;
        public const int RequestAreaTextCommandCode = 0x29;
        public const int RequestConfiguredDoorsCommandCode = 0x2B;
        public const int RequestDoorStatusCommandCode = 0x2C;
        public const int SetDoorStateCommandCode = 0x2D;
        public const int RequestDoorTextCommandCode = 0x2E;
        public const int RequestConfiguredOutputsCommandCode = 0x30;
        public const int RequestOutputStatusCommandCode = 0x31;
        public const int SetOutputStateCommandCode = 0x32;
        public const int RequestOutputTextCommandCode = 0x33;
        public const int RequestConfiguredPointsCommandCode = 0x35;
        public const int RequestPointsInAreaCommandCode = 0x36;
        public const int RequestFaultedPointsCommandCode = 0x37;
        public const int RequestPointTextCommandCode = 0x3C;
        public const int RequestPointStatusCommandCode = 0x38;
        public const int RequestBypassedPoints = 0x39;
        /// <summary>
        /// The extended bypassed-points code and the service bypass code are 0x65 and 0x66, well
        /// apart from their neighbours 0x39 to 0x3B.
        /// </summary>
        public const int RequestBypassedPointsExt = 0x65;
        public const int BypassPointsCommand = 0x3A;
        public const int UnbypassPointsCommand = 0x3B;
        public const int ServiceBypassPointsCommand = 0x66;
        public const int LoginUserCommandCode = 0x3E;
        public const int RequestProductIDandVersionInfo = 0x4A;
        public const int RequestNetworkInterfaceIdentifierInfo = 0x4B;
        public const int RequestNetworkModuleState = 0x4C;
        public const int UserBasedLoginCommandCode = 0x62;
        /// <summary>
        /// Some codes are typed byte and the rest int. A constant int from 0 to 255 also converts
        /// to byte implicitly, so either kind can be written straight into a byte array.
        /// </summary>
        public const byte GetRawHistoryEventsExtended = 0x63;
        /// <summary>
        /// These are written in decimal: 132 is 0x84 and 168 is 0xA8, clear of the 0xC9 to 0xCE
        /// codes below.
        /// </summary>
        public const byte RequestSetPanicAlarm = 132;
        public const byte ReadBigData = 168;

        public const byte RequestPanelLanguageCommandCode = 0xCC;
        public const byte RequestConfiguredUsersCommandCode = 0xC9;

        /// <summary>
        /// Decimal 206 is 0xCE, next to 0xCC and 0xC9 above, but this one is typed int rather than
        /// byte.
        /// </summary>
        public const int CheckTokenCommand = 206;
    }               
}
