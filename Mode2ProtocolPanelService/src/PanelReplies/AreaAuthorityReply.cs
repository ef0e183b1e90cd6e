/*
 * Carries one authority type together with the area numbers it applies to, as a reply of type
 * AreaAuthorities.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AreaAuthorityReply : IPanelReply
    {
        /// <summary>
        /// Keeps the caller's list reference, so later changes to that list by the caller also show
        /// through AreaList.
        /// </summary>
        public AreaAuthorityReply(AuthorityTypes authorityType, List<int> areaList) { Authority = authorityType; AreaList = areaList; }
        public AuthorityTypes Authority {get;private set;}
        public List<int> AreaList { get; private set; }
        public PanelReplyTypes ReplyType 
        {   get
            {return PanelReplyTypes.AreaAuthorities;}
        }
    }
}
