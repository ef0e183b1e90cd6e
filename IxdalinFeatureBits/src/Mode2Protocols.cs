using System;

namespace Ixdalin.FeatureBits
{
    /// <summary>
    /// Bit flags: each protocol has its own power of two so they can be ORed, for example
    /// CommandsAndResponses | Batch is 0x05.
    /// </summary>
    [Flags]
    public enum Mode2Protocols
    {
        /// <summary>
        /// Zero value; testing HasFlag(None) is always true, so check for equality with None
        /// instead.
        /// </summary>
        None = 0x00,                    // Support Nothing in Mode 2
        CommandsAndResponses = 0x01,    // Support Command and Responses Only in Mode 2
        PIEs = 0x02,                    // Support Pushed Information Elements in Mode 2
        Batch = 0x04,                   // Support Batch Commands in Mode 2
        ExtendedCommands = 0x08,        // Support Extended Commands in Mode 2
        ExtendedBatch = 0x10            // Support Extended Batch Commands in Mode 2
    }
}
