namespace ServiceModel.Model
{
    public class CameraInfo
    {
        public int CameraNumber { get; set; }
        public string CameraName { get; set; }
    }
}
