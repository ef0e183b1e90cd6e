namespace RpsProtocol.PanelService.Interfaces
{
    /// <summary>
    /// A decoded reply: PanelReply holds address, length, code and data, without the sequence
    /// byte and the checksum.
    /// </summary>
    public interface IPanelReplyDetails
    {
        byte SequenceNumber { get; }
        bool ChecksumIsValid { get; }
        byte[] PanelReply { get; }
        byte Address { get; }
        byte ReplyLength { get; }
        byte ReplyCode { get; }
        byte[] ReplyData { get; }
    }
}
