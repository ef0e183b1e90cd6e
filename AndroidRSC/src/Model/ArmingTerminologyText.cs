/*
 * Carries display text for system and area arming states, keyed by enum value, plus labels for the
 * arm, two stay and disarm actions.
 */
using BrivaTia.Model.Enumerations;
using ServiceModel.Enumerations;
using System.Collections.Generic;

namespace AndroidRSC.Model
{
    public class ArmingTerminologyText
    {
        /// <summary>
        /// Both dictionaries start empty, so a state with no text needs TryGetValue or ContainsKey
        /// rather than the indexer.
        /// </summary>
        public ArmingTerminologyText()
        {
            SystemArmStateText = new Dictionary<SystemArmStates, string>();
            AreaArmStateText = new Dictionary<AreaArmingStates, string>();
        }

        public Dictionary<SystemArmStates, string> SystemArmStateText { get; set; }

        public Dictionary<AreaArmingStates, string> AreaArmStateText { get; set; }

        public string ArmText { get; set; }
        public string StayOneText { get; set; }
        public string StayTwoText { get; set; }
        public string DisarmText { get; set; }

        /// <summary>
        /// Prints only the four action labels; the dictionary contents are left out.
        /// </summary>
        public override string ToString()
        {
            return $"ArmText: {ArmText}, StayOneText: {StayOneText}, StayTwoText: {StayTwoText}, DisarmText: {DisarmText}";
        }
    }
}
