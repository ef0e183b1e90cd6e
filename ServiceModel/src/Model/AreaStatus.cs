using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class AreaStatus
    {
        public AreaStatus(int areaNumber, AreaArmingStates areaArmingState)
        {
            AreaNumber = areaNumber;
            AreaArmingState = areaArmingState;
            Alarms = new List<AlarmMemoryPriorities>();
        }

        public int AreaNumber { get; private set; }
        public AreaArmingStates AreaArmingState { get; set; }
        public List<AlarmMemoryPriorities> Alarms { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return string.Format("Area {0} ({1}): {2}", AreaNumber, Description, AreaArmingState);
        }
    }
}
