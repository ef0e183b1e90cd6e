/*
 * Carries IP address details for panel modules as a BatchNetInfo reply.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class BatchNetInfoReply : IPanelReply
    {
        /// <summary>
        /// Stores the caller's list reference. The setter is private, but whoever holds the list
        /// can still change its contents.
        /// </summary>
        public BatchNetInfoReply(List<ModuleIPAddressInfoC> moduleIpAddrInfos)
        {
            ModuleIpAddressInfos = moduleIpAddrInfos;
        }
        public List<ModuleIPAddressInfoC> ModuleIpAddressInfos { get; private set; }
        public PanelReplyTypes ReplyType
        {
            get{return PanelReplyTypes.BatchNetInfo;}
        }
    }
}
