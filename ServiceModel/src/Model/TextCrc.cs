using System.Collections.Generic;

namespace ServiceModel.Model
{
    /// <summary>
    /// CRCs of an entity type's texts, one per block of Granularity entities.
    /// </summary>
    public class TextCrc
    {
        public TextCrc()
        {
            CRCs = new List<int>();
        }

        public int Granularity { get; set; }
        public List<int> CRCs { get; set; }
    }
}
