namespace Mode2Protocol.PanelService.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// Morepoints is set to true if there are more pages with more bypass points.
    /// </summary>
    public class BypassedPointsCollection
    {
        public BypassedPointsCollection()
        {
            // Starts with an empty list so PointNumbers is not null on a new instance.
            PointNumbers = new List<int>();
        }

        public bool MorePoints { get; set; }

        public List<int> PointNumbers { get; set; }
    }
}
