namespace ServiceModel.Model
{
    public class PointMetaData
    {
        public PointMetaData(int pointNumber, int primaryAreaNumber, string pointText, bool isConfigured = true, int secondaryAreaNumber = 0)
        {
            PointNumber = pointNumber;
            PrimaryAreaNumber = primaryAreaNumber;
            PointText = pointText;
            IsConfigured = isConfigured;
            SecondaryAreaNumber = secondaryAreaNumber;
        }

        public int PointNumber { get; private set; }
        public int PrimaryAreaNumber { get; private set; }
        public int SecondaryAreaNumber { get; private set; }
        public int AreaNumber { get { return PrimaryAreaNumber; } }
        public string PointText { get; private set; }
        public bool IsConfigured { get; private set; }
    }
}
