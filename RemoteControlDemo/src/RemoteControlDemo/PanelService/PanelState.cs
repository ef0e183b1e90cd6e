/*
 * Builds a fixed in-memory panel snapshot for the demo. The constructor fills output, door, area,
 * point and point-metadata collections from the counts and name lists it is given, then adds a
 * hard-coded panel status and ten history events. The properties hand out those same objects. Ids
 * in every collection are 1-based, while the name lists and the door-cycling flags are 0-based, so
 * item n pairs with index n-1. Callers change state by changing the returned objects; only
 * PanelStatus and HistoryEvents can be reassigned.
 */
using System;
using System.Collections.Generic;
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Model;

namespace RemoteControlDemo.PanelService
{
    public class PanelState
    {
        readonly OutputStatusCollection _outputStatusCollection;
        readonly DoorStatusCollection _doorStatusCollection;
        readonly PointStatusCollection _pointStatusCollection;
        readonly AreaStatusCollection _areaStatusCollection;
        readonly PointMetaDataCollection _pointMetaDataCollection;
        /// <summary>
        /// One flag per door, added in step with the doors, so index d-1 holds the flag for door d;
        /// all start false.
        /// </summary>
        readonly List<bool> _doorsBeingCycled = new List<bool>();

        /// <summary>
        /// Each name list is read from index 0 up to its count minus one, so it must hold at least
        /// that many entries or the indexer throws ArgumentOutOfRangeException; a count of zero
        /// leaves that collection empty.
        /// </summary>
        public PanelState(ProductIds productId, int numberOfOutputs, int numberOfDoors, int numberOfAreas, List<string> doorNames, List<string> outputNames, List<string> areaNames, List<string> pointNames)
        {
            var outputs = new List<OutputStatus>();
            for (var x = 0; x < numberOfOutputs; x++)
            {
                outputs.Add(new OutputStatus(x + 1, false) {Description = outputNames[x]});
            }
            _outputStatusCollection = new OutputStatusCollection(outputs);

            var doors = new List<DoorStatus>();
            for (var x = 0; x < numberOfDoors; x++)
            {
                // Doors at index 5 and above start momentary unlocked and the rest start locked:
                // with eight doors, ids 1 to 5 are Locked and ids 6 to 8 are MomentaryUnlocked.
                doors.Add(new DoorStatus(x + 1, x > 4 ? DoorModes.MomentaryUnlocked : DoorModes.Locked) {Description = doorNames[x]});
                _doorsBeingCycled.Add(false);
            }
            _doorStatusCollection = new DoorStatusCollection(doors);

            var pointMetaData = new List<PointMetaData>();
            // Point metadata is always 1 to 100, independent of the counts passed in; the seven
            // points below are named and the rest get a Normal live status after them.
            for (var x = 1; x <= 100; x++)
            {
                // The generated label, e.g. "Point 12", is reused below as the description of
                // every point status that has no hand-written name.
                pointMetaData.Add(new PointMetaData(x, 1, string.Format("Point {0}", x), true));
            }
            _pointMetaDataCollection = new PointMetaDataCollection(pointMetaData);

            var areas = new List<AreaStatus>();
            for (var x = 0; x < numberOfAreas; x++)
            {
                // An area whose name is null or empty is Disabled; any named area starts
                // FullyArmed.
                areas.Add(new AreaStatus(x + 1, string.IsNullOrEmpty(areaNames[x]) ? AreaArmingStates.Disabled : AreaArmingStates.FullyArmed) {Description = areaNames[x]});
                // Only the area with id 2 gets an alarm memory entry, and only when at least two
                // areas are requested; areas[x] is the item just added.
                if (x==1)
                    areas[x].Alarms = new List<AlarmMemoryPriorities>{AlarmMemoryPriorities.Priority7Alarm1};
            }
            _areaStatusCollection = new AreaStatusCollection(areas);

            var pointStatus = new List<PointStatus>();
            // The first seven statuses are written out by hand, with points 1 to 3 Normal and
            // points 4 to 7 Supervisory.
            pointStatus.Add(new PointStatus(1, 1, PointLogicalStates.Normal, 0) {Description = "Front Window"});
            pointStatus.Add(new PointStatus(2, 2, PointLogicalStates.Normal, 0) {Description = "Back Window"});
            pointStatus.Add(new PointStatus(3, 2, PointLogicalStates.Normal, 0) {Description = "Front Door"});
            pointStatus.Add(new PointStatus(4, 1, PointLogicalStates.Supervisory, 0) {Description = "Water Heater"});
            pointStatus.Add(new PointStatus(5, 1, PointLogicalStates.Supervisory, 0) {Description = "Bedroom Window"});
            pointStatus.Add(new PointStatus(6, 2, PointLogicalStates.Supervisory, 0) {Description = "Garage Window"});
            pointStatus.Add(new PointStatus(7, 3, PointLogicalStates.Supervisory, 0) { Description = "Front Gate" });
            // Starts at Count+1, which is 8, so ids continue without a gap up to the metadata
            // count of 100; for x = 8 the description is pointMetaData[7].PointText, "Point 8".
            for (var x = pointStatus.Count + 1; x <= pointMetaData.Count; x++)
                pointStatus.Add(new PointStatus(x, 1, PointLogicalStates.Normal, 0) {Description = pointMetaData[x - 1].PointText});
            _pointStatusCollection = new PointStatusCollection(pointStatus);

            // Every status flag is a fixed positional argument; only productId comes from the
            // caller.
            PanelStatus = new PanelStatus(new PanelFirmwareVersion(new byte[] { 08, 00, 11 }), productId, false, false, true, false, false, false, true, false, false, false, false, false, false, BatteryStates.Missing, false, false, false);

            // Timestamps are offsets back from construction time, shrinking from 151.1 to 1.6
            // hours ago, so list order and EventNumber order are both oldest first.
            HistoryEvents = new List<HistoryEvent>
            {
                new HistoryEvent
                {
                    // EventNumber runs from 1 to 10 in order, while the same MessageLookupKey is
                    // reused by several events with different MessageParameters.
                    EventNumber = 1,
                    Message = "Message 1",
                    MessageLookupKey = "EventMessage_99_0000",
                    MessageParameters = new List<string>
                        {
                            "2", "3"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(151.1))
                },
                new HistoryEvent
                {
                    EventNumber = 2,
                    Message = "Message 2",
                    MessageLookupKey = "EventMessage_99_0001",
                    MessageParameters = new List<string>
                        {
                            "2", "3"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(147))
                },
                new HistoryEvent
                {
                    EventNumber = 3,
                    Message = "Message 3",
                    MessageLookupKey = "EventMessage_99_0002",
                    MessageParameters = new List<string>
                        {
                            "3", "4"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(107))
                },
                new HistoryEvent
                {
                    EventNumber = 4,
                    Message = "Message 4",
                    MessageLookupKey = "EventMessage_99_0003",
                    MessageParameters = new List<string>
                        {
                            "1", "5"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(105))
                },
                new HistoryEvent
                {
                    EventNumber = 5,
                    Message = "Message 5",
                    MessageLookupKey = "EventMessage_99_0002",
                    MessageParameters = new List<string>
                        {
                            "1", "2"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(103))
                },
                new HistoryEvent
                {
                    EventNumber = 6,
                    Message = "Message 6",
                    MessageLookupKey = "EventMessage_99_0001",
                    MessageParameters = new List<string>
                        {
                            "2", "2"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(98.9))
                },
                new HistoryEvent
                {
                    EventNumber = 7,
                    Message = "Message 7",
                    MessageLookupKey = "EventMessage_99_0002",
                    MessageParameters = new List<string>
                        {
                            "3", "3"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(56))
                },
                new HistoryEvent
                {
                    EventNumber = 8,
                    Message = "Message 8",
                    MessageLookupKey = "EventMessage_99_0001",
                    MessageParameters = new List<string>
                        {
                            "1", "1"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(54.5))
                },
                new HistoryEvent
                {
                    EventNumber = 9,
                    Message = "Message 9",
                    MessageLookupKey = "EventMessage_99_0002",
                    MessageParameters = new List<string>
                        {
                            "1", "1"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(50.3))
                },
                new HistoryEvent
                {
                    EventNumber = 10,
                    Message = "Message 10",
                    MessageLookupKey = "EventMessage_99_0001",
                    MessageParameters = new List<string>
                        {
                            "1", "1"
                        },
                    Timestamp = DateTime.Now.Subtract(TimeSpan.FromHours(1.6))
                }
            };
        }

        /// <summary>
        /// Settable, so the whole history list can be swapped; until then it is the list built in
        /// the constructor.
        /// </summary>
        public List<HistoryEvent> HistoryEvents { get; set; }

        public PanelStatus PanelStatus { get; set; }
        /// <summary>
        /// These getters return the instances built in the constructor, not copies, so changes made
        /// through them are seen by every later caller.
        /// </summary>
        public OutputStatusCollection Outputs { get { return _outputStatusCollection; } }
        public DoorStatusCollection Doors { get { return _doorStatusCollection; } }
        public AreaStatusCollection Areas { get { return _areaStatusCollection; } }
        public PointStatusCollection PointStatus { get { return _pointStatusCollection; } }
        public PointMetaDataCollection Points { get { return _pointMetaDataCollection; } }
        /// <summary>
        /// Returns the live list, so callers set or clear a door's cycling flag directly by index.
        /// </summary>
        public List<bool> DoorsBeingCycled { get { return _doorsBeingCycled; } }
    }
}
