using ServiceModel.Enumerations;

namespace RpsProtocol.PanelService.Interfaces
{
    /// <summary>
    /// Frames commands for one panel family and takes its replies apart.
    /// </summary>
    public interface IFirmwareDriver
    {
        int UsersPerBlock { get; }

        /// <summary>
        /// The encoded frame for a command with the next sequence number; it is logged to the
        /// session log before and after encoding.
        /// </summary>
        byte[] BuildCommand(string description, byte commandCode, byte[] data);

        /// <summary>
        /// Decodes a reply and checks its sequence number and checksum.
        /// </summary>
        IPanelReplyDetails ExtractPanelReply(byte[] encodedReply);

        int DecodeDatalock(byte[] datalockBytes);

        /// <summary>
        /// Execute returns an AckOrNakReply: whether the panel accepted the passcode.
        /// </summary>
        IOperation GetConnectOperation(ConnectionTypes connectionType, string rpsPasscode, byte userType);
        IOperation GetLoginOperation(string rpsPasscode);
        IOperation GetLoginOperation(string rpsPasscode, int dataLockCode);
    }
}
