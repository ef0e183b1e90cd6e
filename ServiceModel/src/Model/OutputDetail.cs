namespace ServiceModel.Model
{
    public class OutputDetail
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }
}
