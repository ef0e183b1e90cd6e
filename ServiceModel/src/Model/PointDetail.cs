namespace ServiceModel.Model
{
    public class PointDetail
    {
        public int Number { get; set; }
        public string Text { get; set; }
        public int PrimaryAreaNumber { get; set; }
        public int SecondaryAreaNumber { get; set; }

        /// <summary>
        /// The area the point is shown under: its primary area.
        /// </summary>
        public int AreaNumber
        {
            get { return PrimaryAreaNumber; }
            set { PrimaryAreaNumber = value; }
        }
    }
}
