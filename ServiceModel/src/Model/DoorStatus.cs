using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class DoorStatus
    {
        public DoorStatus(int doorNumber, DoorModes doorMode)
        {
            DoorNumber = doorNumber;
            DoorMode = doorMode;
        }

        public int DoorNumber { get; private set; }
        public DoorModes DoorMode { get; set; }
        public string Description { get; set; }
    }
}
