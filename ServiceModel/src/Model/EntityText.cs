namespace ServiceModel.Model
{
    public class EntityText
    {
        public EntityText(int number, string text)
        {
            Number = number;
            Text = text;
        }

        public int Number { get; private set; }
        public string Text { get; private set; }
    }
}
