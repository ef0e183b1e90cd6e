using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.Interfaces
{
    public interface IPanelReply
    {
        int SequenceNumber { get; }
        int ReplyMessageLength { get; }
        PanelResponseTypes ResponseType { get; }
        byte[] EncodedPanelReplyMessage { get; }
        IPanelReplyDetails ReplyDetails { get; }
        bool ChecksumIsValid { get; }
        bool MessageIsValid { get; }
        ReplyTypes ReplyType { get; }
        string DebugDescription();
    }
}
