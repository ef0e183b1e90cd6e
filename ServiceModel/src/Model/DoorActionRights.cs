using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// The doors on which the user may perform one action.
    /// </summary>
    public class DoorActionRights
    {
        public DoorActionRights(DoorActions action) : this(action, new List<int>())
        {
        }

        public DoorActionRights(DoorActions action, List<int> doorList)
        {
            Action = action;
            DoorList = new List<int>();
            if (doorList != null)
            {
                DoorList.AddRange(doorList);
            }
        }

        public DoorActions Action { get; private set; }
        public List<int> DoorList { get; private set; }
    }
}
