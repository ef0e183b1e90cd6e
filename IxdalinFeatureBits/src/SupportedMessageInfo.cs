/*
 * Records, as separate booleans, which kinds of message a panel supports, together with its
 * maximum packet size.
 */
namespace Ixdalin.FeatureBits
{
    public class SupportedMessageInfo
    {
        public bool CommandsAndResponses { get; set; }
        public bool AsynchoronousPanelMessages { get; set; }
        public bool BatchCommands { get; set; }
        public bool ExtendedCommandsAndResponses { get; set; }
        public bool ExtendedBatchCommands { get; set; }
        public int MaxPacketSize { get; set; }
    }
}
