using System;
using ServiceModel.Enumerations;
using SQLite;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// One entry of the session log: a message sent to or received from the panel, or a protocol
    /// step, with its bytes.
    /// </summary>
    public class LogMessage
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DateTime Timestamp { get; set; }

        public string Description { get; set; }

        public byte[] Data { get; set; }

        public LogMessageTypes LogMessageType { get; set; }
    }
}
