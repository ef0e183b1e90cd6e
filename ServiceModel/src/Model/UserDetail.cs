namespace ServiceModel.Model
{
    public class UserDetail
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }
}
