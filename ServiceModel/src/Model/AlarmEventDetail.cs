using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class AlarmEventDetail
    {
        public int AreaNumber { get; set; }
        public string AreaName { get; set; }
        public AlarmMemoryDetailTypes ItemType { get; set; }
        public int ItemNumber { get; set; }
        public string ItemName { get; set; }
    }
}
