/*
 * Pairs an output number with its name as an OutputText reply. Both values are set once through
 * the constructor and cannot change afterwards.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class OutputTextReply : IPanelReply
    {
        /// <summary>
        /// The name is stored exactly as given, including null or empty text.
        /// </summary>
        public OutputTextReply(int outputNumber, string outputName)
        {
            OutputNumber = outputNumber;
            OutputName = outputName;
        }

        public int OutputNumber { get; private set; }
        public string OutputName { get; private set; }

        public PanelReplyTypes ReplyType
        {
            get{
                return PanelReplyTypes.OutputText;
            }
        }
    }
}
