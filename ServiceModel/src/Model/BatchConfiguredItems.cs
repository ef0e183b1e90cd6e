using System.Collections.Generic;

namespace ServiceModel.Model
{
    public class BatchConfiguredItems
    {
        public List<int> ConfiguredAreas { get; set; }
        public List<int> ConfiguredDoors { get; set; }
        public List<int> ConfiguredOutputs { get; set; }
        public List<int> ConfiguredPoints { get; set; }
    }
}
