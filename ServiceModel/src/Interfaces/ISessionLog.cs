using System.Collections.Generic;

namespace ServiceModel.Interfaces
{
    /// <summary>
    /// Records the bytes sent to and received from a panel.
    /// </summary>
    public interface ISessionLog
    {
        void LogSend(IEnumerable<byte> unencodedCommand, string description);
        void LogReply(IEnumerable<byte> decodedReply, string description);
        void Clear();
        bool ShowDescriptions { get; set; }
        bool ShowDecodedMessages { get; set; }
    }
}
