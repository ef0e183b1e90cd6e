using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ServiceModel.Model
{
    /// <summary>
    /// PointStatusList is a read-only view of InternalPointStatusList; both show the same items.
    /// </summary>
    public class PointStatusCollection
    {
        public PointStatusCollection(List<PointStatus> statuses)
        {
            InternalPointStatusList = statuses ?? new List<PointStatus>();
            PointStatusList = InternalPointStatusList.AsReadOnly();
        }

        public ReadOnlyCollection<PointStatus> PointStatusList { get; private set; }
        public List<PointStatus> InternalPointStatusList { get; private set; }
    }
}
