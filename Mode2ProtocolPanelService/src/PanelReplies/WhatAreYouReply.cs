/*
 * Describes a panel's identity as a WhatAreYou reply: a product id, three protocol versions and
 * several busy flags, all set after construction. FeatureBitsReply embeds one of these in its
 * WhatAreYouReply property.
 */
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class WhatAreYouReply : IPanelReply
    {
        public ProductIds ProductId { get; set; }
        public IxdalinVersion RpsProtocolVersion { get; set; }
        public IxdalinVersion AutomationProtocolVersion { get; set; }
        public IxdalinVersion ExecuteProtocolVersion { get; set; }
        /// <summary>
        /// Each busy flag is a plain settable bool that starts false until a caller assigns it.
        /// </summary>
        public bool BusyWithRps { get; set; }
        public bool BusyWithAutomation { get; set; }
        public bool BusyWithIthing { get; set; }

        public bool BusyTokenBit { get; set; }

        /// <summary>
        /// Builds multi-line text in which the product id and each of the three versions get a line
        /// of their own. The last line holds BusyWithRps, BusyWithAutomation and BusyWithIthing,
        /// separated by commas, for example "BusyWithRps: False, BusyWithAutomation: True,
        /// BusyWithIthing: False".
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "ProductId: {0}\nRpsProtocolVersion: {1}\nAutomationProtocolVersion: {2}\nExecuteProtocolVersion: {3}\nBusyWithRps: {4}, BusyWithAutomation: {5}, BusyWithIthing: {6}",
                ProductId, RpsProtocolVersion, AutomationProtocolVersion, ExecuteProtocolVersion, BusyWithRps,
                BusyWithAutomation, BusyWithIthing);
        }

        public PanelReplyTypes ReplyType
        {
            get{ return PanelReplyTypes.WhatAreYou;}
        }
    }
}
