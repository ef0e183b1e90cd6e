using System.Collections.Generic;

namespace ServiceModel.Model
{
    public class PointMetaDataCollection : List<PointMetaData>
    {
        public PointMetaDataCollection(IEnumerable<PointMetaData> pointMetaData) : base(pointMetaData)
        {
        }
    }
}
