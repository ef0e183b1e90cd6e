namespace RpsProtocol.PanelService.PanelReplies.ReplyModel
{
    public class OutputStatusReply
    {
        public OutputStatusReply(int outputNumber, bool isOn)
        {
            OutputNumber = outputNumber;
            IsOn = isOn;
        }

        public int OutputNumber { get; private set; }
        public bool IsOn { get; private set; }
    }
}
