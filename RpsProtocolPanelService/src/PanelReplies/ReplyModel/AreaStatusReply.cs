namespace RpsProtocol.PanelService.PanelReplies.ReplyModel
{
    /// <summary>
    /// One area's 6 status bytes; byte 0 is the arming state (the AreaArmingStates value).
    /// </summary>
    public class AreaStatusReply
    {
        public AreaStatusReply(int areaNumber, byte[] statusBytes)
        {
            AreaNumber = areaNumber;
            AreaArmingState = statusBytes[0];
        }

        public int AreaNumber { get; private set; }
        public int AreaArmingState { get; private set; }
    }
}
