namespace ServiceModel.Model
{
    public class DoorDetail
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }
}
