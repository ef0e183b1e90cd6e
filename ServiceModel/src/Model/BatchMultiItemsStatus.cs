using System.Collections.Generic;

namespace ServiceModel.Model
{
    public class BatchMultiItemsStatus
    {
        public AreaActionRights ViewAreaRights { get; set; }
        public Dictionary<int, string> configuredAreaNames { get; set; }
        public Dictionary<int, string> configuredDoorNames { get; set; }
        public Dictionary<int, string> configuredOutputNames { get; set; }
        public Dictionary<int, PointDetail> configuredPointDetails { get; set; }
    }
}
