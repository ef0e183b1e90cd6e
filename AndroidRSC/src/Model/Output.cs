namespace AndroidRSC.Model
{
    /// <summary>
    /// One row of the output list: the output's number, its name and whether it is on.
    /// </summary>
    public class Output
    {
        public Output(int id, string name, bool isOn)
        {
            Id = id;
            Name = name;
            IsOn = isOn;
        }

        public int Id { get; }
        public string Name { get; }
        public bool IsOn { get; }
    }
}
