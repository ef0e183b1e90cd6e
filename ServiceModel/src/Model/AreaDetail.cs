namespace ServiceModel.Model
{
    public class AreaDetail
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }
}
