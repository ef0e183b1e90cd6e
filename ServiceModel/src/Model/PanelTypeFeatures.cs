using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// Fixed capacities of a panel model.
    /// </summary>
    public class PanelTypeFeatures
    {
        public PanelFamily PanelFamily { get; set; }
        public int NumberOfAreas { get; set; }
        public int NumberOfPoints { get; set; }
        public int NumberOfOffboardOutputs { get; set; }
        public int NumberOfDoors { get; set; }
        public bool SupportsDoors { get { return NumberOfDoors > 0; } }
        public bool HasRelaysABC { get; set; }
        public int RelayAAddress { get; set; }
        public int RelayBAddress { get; set; }
        public int RelayCAddress { get; set; }
        public bool AllowsPointsInTwoAreas { get; set; }
    }
}
