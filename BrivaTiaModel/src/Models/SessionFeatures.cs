using ServiceModel.Model;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// What a session offers: the protocol features the panel reported, plus the app's own
    /// features. Plain properties, so it travels between screens as JSON.
    /// </summary>
    public class SessionFeatures : ProtocolFeatures
    {
        public RscFeatures RscFeatures { get; set; }
    }

    /// <summary>
    /// Arming modes the app offers for the panel.
    /// </summary>
    public class RscFeatures
    {
        public bool SupportsStay1Arming { get; set; }
        public bool SupportsStay2Arming { get; set; }
    }
}
