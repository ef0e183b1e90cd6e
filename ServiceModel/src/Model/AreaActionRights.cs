using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// The areas on which the user may perform one action.
    /// </summary>
    public class AreaActionRights
    {
        public AreaActionRights(AreaActions action) : this(action, new List<int>())
        {
        }

        public AreaActionRights(AreaActions action, List<int> areaList)
        {
            Action = action;
            AreaList = new List<int>();
            if (areaList != null)
            {
                AreaList.AddRange(areaList);
            }
        }

        public AreaActions Action { get; private set; }
        public List<int> AreaList { get; private set; }
    }
}
