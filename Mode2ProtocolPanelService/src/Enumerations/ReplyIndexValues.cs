/*
 * Byte offsets into a reply frame; it matches the command layout, with the reply code at index
 * two.
 */
namespace Mode2Protocol.PanelService.Enumerations
{
    public static class ReplyIndexValues
    {
        public const int ProtocolIdentifier = 0;
        public const int CommandLength = 1;
        public const int ReplyCode = 2;
        public const int DataStart = 3;
    }
}
