namespace ServiceModel.Model
{
    public class OutputStatus
    {
        public OutputStatus(int outputNumber, bool isOn)
        {
            OutputNumber = outputNumber;
            IsOn = isOn;
        }

        public int OutputNumber { get; private set; }
        public bool IsOn { get; set; }
        public string Description { get; set; }
    }
}
