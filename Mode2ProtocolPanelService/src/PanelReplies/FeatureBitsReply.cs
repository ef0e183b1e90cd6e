/*
 * Gathers a panel identity reply, a protocol version, a panel time and a raw feature-bit array
 * into one FeatureBits reply, all set after construction.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class FeatureBitsReply : IPanelReply
    {
        public WhatAreYouReply WhatAreYouReply { get; set; }
        public IxdalinVersion AlinkProtocolVersion { get; set; }
        public System.DateTime PanelTimeAtLogin { get; set; }
        public byte[] FeatureBits { get; set; }

        /// <summary>
        /// Reads FeatureBits.Length, so FeatureBits must be assigned before this is called. The
        /// text shows the identity reply, the time and the byte count.
        /// </summary>
        public override string ToString()
        {
            return string.Format("WhatAreYourReply: {0}, PanelTimeAtLogin: {1}, FeatureBits byte count: {2}",
                WhatAreYouReply, PanelTimeAtLogin, FeatureBits.Length);
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.FeatureBits; }
        }
    }
}
