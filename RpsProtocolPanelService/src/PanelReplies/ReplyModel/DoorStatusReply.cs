namespace RpsProtocol.PanelService.PanelReplies.ReplyModel
{
    /// <summary>
    /// One door's 2 status bytes; byte 0 holds the mode flags.
    /// </summary>
    public class DoorStatusReply
    {
        public DoorStatusReply(int doorNumber, byte[] statusBytes)
        {
            DoorNumber = doorNumber;
            DoorMissing = (statusBytes[0] & 0x01) != 0;
            DoorInactive = (statusBytes[0] & 0x02) != 0;
            DiagnosticMode = (statusBytes[0] & 0x04) != 0;
            LearnMode = (statusBytes[0] & 0x08) != 0;
            SecureMode = (statusBytes[0] & 0x10) != 0;
            UnlockMode = (statusBytes[0] & 0x20) != 0;
        }

        public int DoorNumber { get; private set; }
        public bool DoorMissing { get; private set; }
        public bool DoorInactive { get; private set; }
        public bool DiagnosticMode { get; private set; }
        public bool LearnMode { get; private set; }
        public bool SecureMode { get; private set; }
        public bool UnlockMode { get; private set; }
    }
}
