using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ServiceModel.Model
{
    /// <summary>
    /// DoorStatusList is a read-only view of InternalDoorStatusList; both show the same items.
    /// </summary>
    public class DoorStatusCollection
    {
        public DoorStatusCollection(List<DoorStatus> statuses)
        {
            InternalDoorStatusList = statuses ?? new List<DoorStatus>();
            DoorStatusList = InternalDoorStatusList.AsReadOnly();
        }

        public ReadOnlyCollection<DoorStatus> DoorStatusList { get; private set; }
        public List<DoorStatus> InternalDoorStatusList { get; private set; }
    }
}
