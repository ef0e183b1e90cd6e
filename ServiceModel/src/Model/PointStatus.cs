using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class PointStatus
    {
        public PointStatus(int pointNumber, int primaryAreaNumber, PointLogicalStates pointLogicalState, int secondaryAreaNumber)
        {
            PointNumber = pointNumber;
            PrimaryAreaNumber = primaryAreaNumber;
            PointLogicalState = pointLogicalState;
            SecondaryAreaNumber = secondaryAreaNumber;
        }

        /// <summary>
        /// From an Rps point status: a bypass shows as Bypassed, else an alarm as Faulted, else a
        /// trouble as Trouble, else Normal.
        /// </summary>
        public PointStatus(PointMetaData pointMetaData, int pointNumber, bool isBypassable, int areaNumber, int pointCode,
            int loopStatus, bool hasAlarm, bool hasFireAlarm, bool hasTrouble, bool hasFireTrouble, PointStates pointState)
            : this(pointNumber, areaNumber,
                pointState == PointStates.Bypassed ? PointLogicalStates.Bypassed
                : hasAlarm || hasFireAlarm ? PointLogicalStates.Faulted
                : hasTrouble || hasFireTrouble ? PointLogicalStates.Trouble
                : PointLogicalStates.Normal, 0)
        {
            Description = pointMetaData == null ? null : pointMetaData.PointText;
            IsBypassable = isBypassable;
            PointCode = pointCode;
            LoopStatus = loopStatus;
            PointState = pointState;
        }

        public int PointNumber { get; private set; }
        public int PrimaryAreaNumber { get; private set; }
        public int SecondaryAreaNumber { get; private set; }
        public PointLogicalStates PointLogicalState { get; set; }
        public string Description { get; set; }
        public bool IsBypassable { get; private set; }
        public int PointCode { get; private set; }
        public int LoopStatus { get; private set; }
        public PointStates PointState { get; private set; }
    }
}
