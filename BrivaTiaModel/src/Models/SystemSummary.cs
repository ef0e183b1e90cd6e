using System.Collections.Generic;
using System.Linq;
using BrivaTia.Model.Enumerations;
using ServiceModel.Enumerations;
using ServiceModel.Model;

namespace BrivaTia.Model.Models
{
    /// <summary>
    /// The whole system at a glance, worked out from the state of the configured areas and the
    /// number of faulted points.
    /// </summary>
    public class SystemSummary
    {
        private static readonly AreaArmingStates[] ArmedStates =
        {
            AreaArmingStates.FullArmed, AreaArmingStates.StayOneArmed, AreaArmingStates.StayTwoArmed, AreaArmingStates.InAlarm
        };

        private static readonly AreaArmingStates[] ArmingStates =
        {
            AreaArmingStates.FullArming, AreaArmingStates.StayOneArming, AreaArmingStates.StayTwoArming
        };

        public SystemSummary()
        {
            AreaStatusList = new List<AreaStatus>();
            ConfiguredAreas = new List<int>();
            SystemArmState = SystemArmStates.Unknown;
            ReadyState = ReadyStates.Unknown;
        }

        /// <summary>
        /// Areas that are disabled or not configured are left out. Any area in its exit delay makes
        /// the system Exit; otherwise it is Armed when every area is armed, Disarmed when none is,
        /// and PartiallyArmed in between. A disarmed system is Ready unless an area is not ready or
        /// a point is faulted.
        /// </summary>
        public SystemSummary(IEnumerable<AreaStatus> areaStatuses, List<int> configuredAreas, int faultCount) : this()
        {
            ConfiguredAreas = configuredAreas ?? new List<int>();
            FaultCount = faultCount;
            AreaStatusList = areaStatuses
                .Where(a => a.AreaArmingState != AreaArmingStates.Disabled && (!ConfiguredAreas.Any() || ConfiguredAreas.Contains(a.AreaNumber)))
                .Select(a => new AreaStatus(a.AreaNumber, a.AreaArmingState) { Alarms = a.Alarms, Description = a.Description })
                .ToList();
            if (!AreaStatusList.Any())
            {
                return;
            }

            var armed = AreaStatusList.Count(a => ArmedStates.Contains(a.AreaArmingState));
            var faults = faultCount > 0;
            if (AreaStatusList.Any(a => ArmingStates.Contains(a.AreaArmingState)))
            {
                SystemArmState = SystemArmStates.Exit;
                ReadyState = ReadyStates.ExitDelay;
            }
            else if (armed == AreaStatusList.Count)
            {
                SystemArmState = SystemArmStates.Armed;
                ReadyState = faults ? ReadyStates.ArmedWithFaults : ReadyStates.ArmedNoFaults;
            }
            else if (armed > 0)
            {
                SystemArmState = SystemArmStates.PartiallyArmed;
                ReadyState = faults ? ReadyStates.PartArmedFaults : ReadyStates.PartArmed;
            }
            else
            {
                SystemArmState = SystemArmStates.Disarmed;
                ReadyState = faults || AreaStatusList.Any(a => a.AreaArmingState == AreaArmingStates.NotReady)
                    ? ReadyStates.NotReady
                    : ReadyStates.Ready;
            }
        }

        public SystemArmStates SystemArmState { get; set; }

        public ReadyStates ReadyState { get; set; }

        public int FaultCount { get; set; }

        public List<AreaStatus> AreaStatusList { get; set; }

        public List<int> ConfiguredAreas { get; set; }
    }
}
