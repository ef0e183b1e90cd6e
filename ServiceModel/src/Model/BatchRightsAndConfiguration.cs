using System.Collections.Generic;

namespace ServiceModel.Model
{
    /// <summary>
    /// The user rights together with the configured items and the point rights.
    /// </summary>
    public class BatchRightsAndConfiguration : BatchUserRights
    {
        public List<int> ConfiguredAreas { get; set; }
        public List<int> ConfiguredDoors { get; set; }
        public List<int> ConfiguredOutputs { get; set; }
        public List<int> ConfiguredPoints { get; set; }
        public AreaActionRights ResetSensorsRights { get; set; }
        public PointActionRights BypassPointRights { get; set; }
        public PointActionRights UnbypassPointRights { get; set; }
        public PointActionRights ViewPointRights { get; set; }
        public PointActionRights IsolatePointRights { get; set; }
        public PointActionRights UnIsolatePointRights { get; set; }
    }
}
