/*
 * Implements ISessionLog by writing sent and received byte messages to logcat under the
 * RSC_Session tag, each as a description line followed by a printable byte dump. Each call is also
 * forwarded to an optional second session log.
 */
using Android.Util;
using ServiceModel.Interfaces;
using Ssi.Utility;
using System.Collections.Generic;
using System.Linq;

namespace AndroidRSC.Logging
{

    public class AndroidSessionLog : ISessionLog
    {
        /// <summary>
        /// Null when built with the parameterless constructor; calls then go only to logcat.
        /// </summary>
        private readonly ISessionLog _additionalSessionLog;
        private const string Tag = "RSC_Session";

        public AndroidSessionLog()
        {
        }

        public AndroidSessionLog(ISessionLog additionalSessionLog)
        {
            _additionalSessionLog = additionalSessionLog;
        }

        public void LogSend(IEnumerable<byte> unencodedCommand, string description)
        {
            // The sequence is materialized once, so the dump and the forwarded call see the same
            // bytes without enumerating the source twice.
            var command = unencodedCommand.ToList();
            Log.Info(Tag, description);
            Log.Info(Tag, $">>>> {Utilities.PrintableByteArray(command)}");
            _additionalSessionLog?.LogSend(command, description);
        }

        public void LogReply(IEnumerable<byte> decodedReply, string description)
        {
            var reply = decodedReply.ToList();
            Log.Info(Tag, description);
            Log.Info(Tag, $"<<<< {Utilities.PrintableByteArray(reply)}");
            _additionalSessionLog?.LogReply(reply, description);
        }

        /// <summary>
        /// Removes nothing from logcat and does not clear the forwarded log.
        /// </summary>
        public void Clear()
        {
        }

        public bool ShowDescriptions { get; set; }
        public bool ShowDecodedMessages { get; set; }
    }
}
