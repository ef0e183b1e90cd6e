using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// The points on which the user may perform one action.
    /// </summary>
    public class PointActionRights
    {
        public PointActionRights(PointActions action) : this(action, new List<int>())
        {
        }

        public PointActionRights(PointActions action, List<int> pointList)
        {
            Action = action;
            PointList = new List<int>();
            if (pointList != null)
            {
                PointList.AddRange(pointList);
            }
        }

        public PointActions Action { get; private set; }
        public List<int> PointList { get; private set; }
    }
}
