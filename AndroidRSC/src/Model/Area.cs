/*
 * Holds one area's id, name, arming state, faulted point count and alarm memory list, and derives
 * a ReadyState from the arming state and fault count. ArmingState serializes to JSON as its enum
 * name, and the two text properties are filled from outside.
 */
using Newtonsoft.Json;
using System.Reflection;
using System.Collections.Generic;
using ServiceModel.Enumerations;
using log4net;
using BrivaTia.Model.Enumerations;

namespace AndroidRSC.Model
{
    public class Area
    {
        private static readonly ILog Logger
            = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Lets JSON deserialization create the object and then set its properties; Alarms stays
        /// null unless the data supplies it.
        /// </summary>
        public Area()
        {

        }

        public Area(int id, string name, AreaArmingStates areaArmingState, int pointFaultCount, List<AlarmMemoryPriorities> alarms)
        {
            Id = id;
            Name = name;
            ArmingState = areaArmingState;
            PointFaultCount = pointFaultCount;
            Alarms = alarms;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// StringEnumConverter writes the member name, e.g. "FullArmed", instead of its number and
        /// reads names back.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public AreaArmingStates ArmingState { get; set; }

        public int PointFaultCount { get; set; }

        public List<AlarmMemoryPriorities> Alarms { get; set; }

        /// <summary>
        /// Each armed state and its arming state map to one ready state, e.g. FullArming gives
        /// FullArmed. For stay states and NotReady, a nonzero PointFaultCount picks the Faults
        /// variant: StayTwoArmed with 2 faults gives PartArmedFaults, and with 0 gives PartArmed.
        /// Any state not listed gives Unknown.
        /// </summary>
        public ReadyStates ReadyState
        {
            get
            {
                switch (ArmingState)
                {
                    case AreaArmingStates.FullArmed:
                    case AreaArmingStates.FullArming:
                        return ReadyStates.FullArmed;

                    case AreaArmingStates.Disarmed:
                    case AreaArmingStates.Disarming:
                        return ReadyStates.Disarmed;

                    case AreaArmingStates.StayOneArmed:
                    case AreaArmingStates.StayOneArming:
                    case AreaArmingStates.StayTwoArmed:
                    case AreaArmingStates.StayTwoArming:

                        if (PointFaultCount != 0)
                        {
                            return ReadyStates.PartArmedFaults;
                        }

                        return ReadyStates.PartArmed;

                    case AreaArmingStates.NotReady:

                        if (PointFaultCount != 0)
                        {
                            return ReadyStates.NotReadyFaults;
                        }

                        return ReadyStates.NotReady;

                    case AreaArmingStates.TroubleDetected:
                        return ReadyStates.Trouble;

                    default:
                        return ReadyStates.Unknown;
                }
            }
        }

        public string ArmingStateText { get; set; }
        public string ReadyStateText { get; set; }
    }
}
