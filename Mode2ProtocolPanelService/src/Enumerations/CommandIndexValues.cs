/*
 * Byte offsets into a command frame: protocol identifier, length, command code, then data.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public static class CommandIndexValues
    {
        public const int ProtocolIdentifier = 0;
        public const int CommandLength = 1;
        public const int CommandCode = 2;
        public const int DataStart = 3;
    }
}
