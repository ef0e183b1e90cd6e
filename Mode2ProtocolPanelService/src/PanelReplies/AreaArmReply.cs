/*
 * Reports the outcome of an attempt to arm a set of areas, keeping the areas tried, the arm type
 * and the result together.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Enumerations;


namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AreaArmReply: IPanelReply
    {
         public AreaArmReply(List<int> attemptedAreas, ArmTypes armType, ActionResults actionResult)
        {
            AttemptedAreas = attemptedAreas;
            ArmType = armType;
            ActionResult = actionResult;
        }
 
        public List<int> AttemptedAreas { get; private set; }
        /// <summary>
        /// This is the only property with a public setter, so the arm type can be changed after
        /// construction.
        /// </summary>
        public ArmTypes ArmType { get; set; }

        public ActionResults ActionResult { get; private set; }
 
        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AreaArmReply; }
        }
    }
}
