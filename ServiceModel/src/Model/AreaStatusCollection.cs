using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ServiceModel.Model
{
    /// <summary>
    /// AreaStatusList is a read-only view of InternalAreaStatusList; both show the same items.
    /// </summary>
    public class AreaStatusCollection
    {
        public AreaStatusCollection(List<AreaStatus> statuses)
        {
            InternalAreaStatusList = statuses ?? new List<AreaStatus>();
            AreaStatusList = InternalAreaStatusList.AsReadOnly();
        }

        public ReadOnlyCollection<AreaStatus> AreaStatusList { get; private set; }
        public List<AreaStatus> InternalAreaStatusList { get; private set; }
    }
}
