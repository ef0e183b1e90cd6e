/*
 * Decodes panel event-log records into HistoryEvent objects that carry a timestamp, a translation
 * lookup key, a category, a display message and a list of string parameters. The byte-array Parse
 * checks and unpacks an eight-byte record and passes the fields to the field-based Parse. That
 * method's switch on the event code picks the message name, the category, any key suffixes and the
 * formatter that builds the parameters. Each formatter pairs resolved names with the raw numbers,
 * and it gets the names through GetEntityNameByType, which reads the Configured* collections of
 * the service provider fixed at construction. The message text is finished only after the switch,
 * when the joined parameters are appended in brackets.
 */
using System;
using log4net;
using System.Collections.Generic;
using System.Linq;
using ServiceModel;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using ServiceModel.Enumerations;

namespace ServiceModel.EventLogDataParser
{
    /// <summary>
    /// Turns one panel event record into a HistoryEvent with a timestamp, a translation lookup key,
    /// a category and name/number parameters. Names come from the live service provider when one is
    /// given, otherwise they are empty.
    /// </summary>
    public class SolutionSeriesEventLogDataParser : IEventLogDataParser
    {
        /// <summary>
        /// Read on every name lookup; the provider's Configured* properties are consulted each time
        /// a parameter list is built, and nothing from them is cached in this class. It is
        /// readonly, so an instance keeps for its whole life the provider it was constructed with,
        /// or none.
        /// </summary>
        private readonly IPanelServiceProvider _serviceProvider;
        /// <summary>
        /// Composite format for the base lookup key. The event code is padded to at least four
        /// digits, so code 47 gives EventMessage_01_0047 and code 0 gives EventMessage_01_0000.
        /// Case branches may append suffixes such as _User, _Quick, _ALink or _NoArea, while the
        /// default branch replaces the whole key.
        /// </summary>
        private const string MessageLookupString = "EventMessage_01_{0:0000}";

        /// <summary>
        /// This constructor leaves _serviceProvider null, so every name in this instance is empty.
        /// </summary>
        public SolutionSeriesEventLogDataParser()
        {
        }
        /// <summary>
        /// Stores the provider as given. A null argument behaves exactly like the parameterless
        /// constructor, because each lookup tests the field for null before touching it.
        /// </summary>
        public SolutionSeriesEventLogDataParser(IPanelServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Entry point for a raw record: it validates the record, splits it into timestamp, event
        /// code and two parameters, and leaves all interpretation to the four-argument overload.
        /// Both overloads therefore produce the same event for the same field values.
        /// </summary>
        public HistoryEvent Parse(byte[] eventLogData)
        {
            // Null is rejected before the length check and the indexing below can touch the array.
            if (eventLogData == null)
            {
                throw new ArgumentNullException("eventLogData");
            }

            // The layout reads the fixed offsets 0 to 7, so exactly eight bytes are required. A
            // shorter array would fail while indexing and a longer one would have trailing bytes
            // that nothing reads, so both are refused with ArgumentException.
            if (eventLogData.Length != 8)
            {
                throw new ArgumentException("Must have length of 8", "eventLogData");
            }

            // Bytes 0 to 3 hold the timestamp. Take(4).ToArray() copies just those four bytes into
            // a new array, and the ToDateTime extension on byte arrays converts them.
            var timestamp = eventLogData.Take(4).ToArray().ToDateTime();
            // Byte 6 is the event code, 0 to 255 as read from a byte. Codes 173 to 255 have no
            // case below and end in the default branch.
            var eventCode = eventLogData[6];
            // Bytes 4 and 5 form a 16-bit little-endian value, low byte first. For example, byte 4
            // = 3 and byte 5 = 1 give 1 * 256 + 3 = 259. The result lies between 0 and 65535,
            // which is wide enough for the three-digit values such as 994 to 999 that later
            // branches test.
            var paramOne = (eventLogData[5] * 256) + eventLogData[4];
            // Byte 7 is the second parameter, 0 to 255. In the arm and disarm branches, 0 adds the
            // _NoArea key suffix.
            var paramTwo = eventLogData[7];

            // The byte values are widened to int implicitly for the overload below. Nothing from
            // the array is kept after this call.
            return this.Parse(timestamp, eventCode, paramOne, paramTwo);
        }

        /// <summary>
        /// Builds the event from fields that are already decoded, so callers can create events
        /// without an eight-byte record. Nothing is range-checked here: any int code outside 0 to
        /// 172, negatives included, reaches the default branch, and paramOne and paramTwo are used
        /// exactly as given.
        /// </summary>
        public HistoryEvent Parse(DateTime timestamp, int eventCode, int paramOne, int paramTwo)
        {
            // Timestamp and base key are set before the switch. Branches only append to the key,
            // except the default branch, which overwrites it. MessageParameters is only appended
            // to and never assigned in this method, so it has to exist as soon as the HistoryEvent
            // is constructed.
            var historyEvent = new HistoryEvent()
            {
                Timestamp = timestamp,
                MessageLookupKey = string.Format(MessageLookupString, eventCode)
            };

            // Each branch sets Message to a fixed name and sets EventCategory, and most of them
            // also add parameters. The parameter shapes are: none; paramOne as one raw string; a
            // resolved name followed by its number; or two such name-and-number pairs for a user
            // or zone followed by an area. The DateTimeSet branch picks between no parameters and
            // a user pair.
            switch (eventCode)
            {
                // Code 0 adds no parameters. Its key stays EventMessage_01_0000 and its final
                // message is SystemReset[].
                case 0:
                    {
                        historyEvent.Message = "SystemReset";
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 1 to 4 treat paramOne as a point number and add the point's configured
                // text and the number. These four are categorised as Alarms. Example: zone 12 with
                // no provider gives the parameters empty string and 12, so the message becomes
                // ZoneAlarm[, 12].
                case 1:
                    {
                        historyEvent.Message = "ZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 2:
                    {
                        historyEvent.Message = "ZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 3:
                    {
                        historyEvent.Message = "ZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 4:
                    {
                        historyEvent.Message = "ZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                // Codes 5 and 6 use the same two-item zone parameters as codes 1 to 4, but are
                // categorised as DisarmedAlarms.
                case 5:
                    {
                        historyEvent.Message = "ZoneBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 6:
                    {
                        historyEvent.Message = "ZoneUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 7 to 42 come in groups of six, one group per zone kind in this order:
                // plain 24-hour, medical, tamper, panic, hold-up, fire. Each group runs alarm,
                // alarm restore, trouble, trouble restore, bypass, unbypass. Every one of them
                // resolves paramOne as a point and is categorised as DisarmedAlarms. The key gets
                // no suffix, so, for example, code 37 keeps EventMessage_01_0037.
                case 7:
                    {
                        historyEvent.Message = "24HrZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 8:
                    {
                        historyEvent.Message = "24HrZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 9:
                    {
                        historyEvent.Message = "24HrZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 10:
                    {
                        historyEvent.Message = "24HrZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 11:
                    {
                        historyEvent.Message = "24HrBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 12:
                    {
                        historyEvent.Message = "24HrUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 13:
                    {
                        historyEvent.Message = "24HrMedicalZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 14:
                    {
                        historyEvent.Message = "24HrMedicalZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 15:
                    {
                        historyEvent.Message = "24HrMedicalZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 16:
                    {
                        historyEvent.Message = "24HrMedicalZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 17:
                    {
                        historyEvent.Message = "24HrMedicalZoneBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 18:
                    {
                        historyEvent.Message = "24HrMedicalZoneUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 19:
                    {
                        historyEvent.Message = "24HrTamperZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 20:
                    {
                        historyEvent.Message = "24HrTamperZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 21:
                    {
                        historyEvent.Message = "24HrTamperZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 22:
                    {
                        historyEvent.Message = "24HrTamperZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 23:
                    {
                        historyEvent.Message = "24HrTamperZoneBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 24:
                    {
                        historyEvent.Message = "24HrTamperZoneUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 25:
                    {
                        historyEvent.Message = "24HrPanicZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 26:
                    {
                        historyEvent.Message = "24HrPanicZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 27:
                    {
                        historyEvent.Message = "24HrPanicZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 28:
                    {
                        historyEvent.Message = "24HrPanicZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 29:
                    {
                        historyEvent.Message = "24HrPanicZoneBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 30:
                    {
                        historyEvent.Message = "24HrPanicZoneUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 31:
                    {
                        historyEvent.Message = "24HrHoldUpZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 32:
                    {
                        historyEvent.Message = "24HrHoldUpZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 33:
                    {
                        historyEvent.Message = "24HrHoldUpZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 34:
                    {
                        historyEvent.Message = "24HrHoldUpZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 35:
                    {
                        historyEvent.Message = "24HrHoldUpZoneBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 36:
                    {
                        historyEvent.Message = "24HrHoldUpZoneUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 37:
                    {
                        historyEvent.Message = "24HrFireZoneAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 38:
                    {
                        historyEvent.Message = "24HrFireZoneAlarmRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 39:
                    {
                        historyEvent.Message = "24HrFireZoneTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 40:
                    {
                        historyEvent.Message = "24HrFireZoneTroubleRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 41:
                    {
                        historyEvent.Message = "24HrFireZoneBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 42:
                    {
                        historyEvent.Message = "24HrFireZoneUnBypass";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 43 to 46 continue the zone pattern: paramOne resolved as a point, a fault
                // followed by its restore, and the DisarmedAlarms category.
                case 43:
                    {
                        historyEvent.Message = "SensorWatchFail";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 44:
                    {
                        historyEvent.Message = "SensorWatchFailRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 45:
                    {
                        historyEvent.Message = "SensorTamper";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 46:
                    {
                        historyEvent.Message = "SensorTamperRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 47 to 50 build the key in two steps: first a source suffix from
                // LookupSubMessageKey(paramOne), then _NoArea when paramTwo is 0. The parameters
                // are user name, user number, area name and area number. Example: code 47 with
                // paramOne 5 and paramTwo 0 gives the key EventMessage_01_0047_User_NoArea and,
                // with no provider, the message AwayArm[, 5, , 0].
                case 47:
                    {
                        historyEvent.Message = "AwayArm";
                        // The source suffix is always appended before _NoArea, so keys take the
                        // form base_source or base_source_NoArea and never have the two reversed.
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        // A zero area changes only the key. The area name and the number 0 are
                        // still added to the parameters below, so the list keeps four items.
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        // paramOne is looked up as a user number even when it is a special value
                        // such as 0 or 998. Without a matching entry in the provider's user names,
                        // the name slot is simply empty.
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 48:
                    {
                        historyEvent.Message = "Stay1Arm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 49:
                    {
                        historyEvent.Message = "Stay2Arm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 50:
                    {
                        historyEvent.Message = "Disarm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                // Codes 51 to 53 add no source suffix, only _NoArea when paramTwo is 0, and they
                // resolve paramOne as a point rather than a user. Example: code 51 with zone 3 and
                // area 1 keeps the key EventMessage_01_0051 and gets the parameters point text, 3,
                // area name, 1.
                case 51:
                    {
                        historyEvent.Message = "KeyswitchAwayArm";
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        // The zone-and-area formatter keeps the same four-slot order as the
                        // user-and-area one, so the positions match those of the arm codes.
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZoneArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 52:
                    {
                        historyEvent.Message = "KeyswitchStay1Arm";
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZoneArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 53:
                    {
                        historyEvent.Message = "KeyswitchDisarm";
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZoneArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                // Codes 54 to 56 repeat the key and parameter pattern of 47 to 50. Only the code
                // in the base key and the message name differ, so code 54 with paramOne 0 and
                // paramTwo 2 gives EventMessage_01_0054_Quick.
                case 54:
                    {
                        historyEvent.Message = "AutoAwayArm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 55:
                    {
                        historyEvent.Message = "AutoStay1Arm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 56:
                    {
                        historyEvent.Message = "AutoDisarm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                // Codes 57 to 60 follow the same pattern again. For example, paramOne 995 makes
                // the key EventMessage_01_0057_Telephone, or EventMessage_01_0057_Telephone_NoArea
                // when paramTwo is 0.
                case 57:
                    {
                        historyEvent.Message = "RemoteAwayArm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 58:
                    {
                        historyEvent.Message = "RemoteStay1Arm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 59:
                    {
                        historyEvent.Message = "RemoteStay2Arm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 60:
                    {
                        historyEvent.Message = "RemoteDisarm";
                        historyEvent.MessageLookupKey += LookupSubMessageKey(paramOne);
                        if (paramTwo == 0)
                        {
                            historyEvent.MessageLookupKey += "_NoArea";
                        }
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                // Duress adds only the user name and number. It has no area and no key suffix, and
                // its category is Alarms.
                case 61:
                    {
                        historyEvent.Message = "Duress";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUser(paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                // From here on, many branches add paramOne as a bare string without looking up any
                // name. Example: code 62 with paramOne 3 gives the message CodepadLocked
                // (AccessDenied)[3]. Note that this message name itself contains a space and
                // parentheses.
                case 62:
                    {
                        historyEvent.Message = "CodepadLocked (AccessDenied)";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 63 to 66 share the single raw parameter and the Alarms category.
                case 63:
                    {
                        historyEvent.Message = "CodepadPanic";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 64:
                    {
                        historyEvent.Message = "KeyfobPanic";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 65:
                    {
                        historyEvent.Message = "CodepadMedical";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 66:
                    {
                        historyEvent.Message = "CodepadFire";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                // Codes 67 to 74 alternate a fault and its restore, and each adds paramOne as one
                // raw string.
                case 67:
                    {
                        historyEvent.Message = "PowerFail";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 68:
                    {
                        historyEvent.Message = "PowerRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 69:
                    {
                        historyEvent.Message = "LowBattery";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 70:
                    {
                        historyEvent.Message = "BatteryRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 71:
                    {
                        historyEvent.Message = "AuxPowerFail";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 72:
                    {
                        historyEvent.Message = "AuxPowerFailRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 73:
                    {
                        historyEvent.Message = "PanelTamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 74:
                    {
                        historyEvent.Message = "PanelTamperRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                // The RF sensor battery codes 75 and 76 resolve paramOne as a point. The keyfob
                // battery codes 77 and 78 that follow keep it as a raw number.
                case 75:
                    {
                        historyEvent.Message = "RFSensorLowBattery";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 76:
                    {
                        historyEvent.Message = "RFSensorLowBatteryRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 77:
                    {
                        historyEvent.Message = "KeyfobLowBattery";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 78:
                    {
                        historyEvent.Message = "KeyfobLowBatteryRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 79 to 82 resolve paramOne as a point. From code 83 on, the receiver,
                // repeater, codepad, IP module and expansion output codes return to a single raw
                // parameter.
                case 79:
                    {
                        historyEvent.Message = "RFSensorMissing";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 80:
                    {
                        historyEvent.Message = "RFSensorMissingRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 81:
                    {
                        historyEvent.Message = "RFFireSensorMissing";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 82:
                    {
                        historyEvent.Message = "RFFireSensorMissingRestore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForZone(paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 83:
                    {
                        historyEvent.Message = "RFReceiverMissing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 84:
                    {
                        historyEvent.Message = "RFReceiverMissingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 85:
                    {
                        historyEvent.Message = "RFReceiverJamming";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 86:
                    {
                        historyEvent.Message = "RFReceiverJammingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 87:
                    {
                        historyEvent.Message = "RFReceiverTamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 88:
                    {
                        historyEvent.Message = "RFReceiverTamperRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 89:
                    {
                        historyEvent.Message = "RFRepeaterMissing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 90:
                    {
                        historyEvent.Message = "RFRepeaterMissingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 91:
                    {
                        historyEvent.Message = "RFRepeaterJamming";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 92:
                    {
                        historyEvent.Message = "RFRepeaterJammingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 93:
                    {
                        historyEvent.Message = "RFRepeaterTamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 94:
                    {
                        historyEvent.Message = "RFRepeaterTamperRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 95:
                    {
                        historyEvent.Message = "CodepadMissing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 96:
                    {
                        historyEvent.Message = "CodepadMissingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 97:
                    {
                        historyEvent.Message = "CodepadTamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 98:
                    {
                        historyEvent.Message = "CodepadTamperRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 99:
                    {
                        historyEvent.Message = "IPModuleMissing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 100:
                    {
                        historyEvent.Message = "IPModuleMissingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 101:
                    {
                        historyEvent.Message = "IPModuleTamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 102:
                    {
                        historyEvent.Message = "IPModuleTamperRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 103:
                    {
                        historyEvent.Message = "EXOutputMissing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 104:
                    {
                        historyEvent.Message = "EXOutputMissingRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 105:
                    {
                        historyEvent.Message = "EXOutputTamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 106:
                    {
                        historyEvent.Message = "EXOutputTamperRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // The walk-test codes 107 and 108 add no parameters, so their messages end in
                // empty brackets, for example WalkTestBegin[].
                case 107:
                    {
                        historyEvent.Message = "WalkTestBegin";
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 108:
                    {
                        historyEvent.Message = "WalkTestEnd";
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // ProgramChange keeps paramOne as raw text and does not resolve it as a user.
                case 109:
                    {
                        historyEvent.Message = "ProgramChange";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // DateTimeSet picks its key suffix itself instead of calling LookupSubMessageKey.
                // Only 998 gets _ALink; every other value, including 0 and 999, gets _User.
                case 110:
                    {
                        historyEvent.Message = "DateTimeSet";
                        if (paramOne == 998)
                        {
                            // The _ALink path adds no parameters, so the message is DateTimeSet[]
                            // and the key is EventMessage_01_0110_ALink.
                            historyEvent.MessageLookupKey += "_ALink";
                        }
                        else
                        {
                            historyEvent.MessageLookupKey += "_User";
                            // Adds the user name and number. For user 7 with no provider, the
                            // message is DateTimeSet[, 7] and the key is
                            // EventMessage_01_0110_User.
                            historyEvent.MessageParameters.AddRange(FormatMessageParametersForUser(paramOne));
                        }
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Codes 111 to 126 each carry paramOne as a single raw string and are categorised
                // as DisarmedAlarms. Several of these message names contain spaces, such as B228
                // Missing or Push restore, and they appear that way in front of the brackets.
                case 111:
                    {
                        historyEvent.Message = "PhoneLineFail";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 112:
                    {
                        historyEvent.Message = "PhoneLineFailRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 113:
                    {
                        historyEvent.Message = "OutputFail";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 114:
                    {
                        historyEvent.Message = "OutputFailRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 115:
                    {
                        historyEvent.Message = "CommFail";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 116:
                    {
                        historyEvent.Message = "CommRestore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 117:
                    {
                        historyEvent.Message = "CommManualTest";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 118:
                    {
                        historyEvent.Message = "CommAutoTest";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 119:
                    {
                        historyEvent.Message = "B228 Missing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 120:
                    {
                        historyEvent.Message = "B228 Missing Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 121:
                    {
                        historyEvent.Message = "B228 Tamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 122:
                    {
                        historyEvent.Message = "B228 Tamper Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 123:
                    {
                        historyEvent.Message = "Push Fail";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 124:
                    {
                        historyEvent.Message = "Push restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 125:
                    {
                        historyEvent.Message = "Service Mode On";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 126:
                    {
                        historyEvent.Message = "Service Mode Off";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Power module codes 127 and 128 are Alarms. Codes 129 to 144 keep the same single
                // raw parameter but are categorised as ArmEvents.
                case 127:
                    {
                        historyEvent.Message = "Power Module Tamper";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 128:
                    {
                        historyEvent.Message = "Power Module Tamper Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 129:
                    {
                        historyEvent.Message = "Power Module Missing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 130:
                    {
                        historyEvent.Message = "Power Module Missing Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 131:
                    {
                        historyEvent.Message = "Power Module ACLost";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 132:
                    {
                        historyEvent.Message = "Power Module ACLost Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 133:
                    {
                        historyEvent.Message = "PowerModuleBattery1 Missing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 134:
                    {
                        historyEvent.Message = "PowerModuleBattery1 Missing Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 135:
                    {
                        historyEvent.Message = "PowerModuleBattery1 Voltage Low";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 136:
                    {
                        historyEvent.Message = "PowerModuleBattery1 Voltage Low Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 137:
                    {
                        historyEvent.Message = "PowerModuleBattery2 Missing";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 138:
                    {
                        historyEvent.Message = "PowerModuleBattery2 Missing Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 139:
                    {
                        historyEvent.Message = "PowerModuleBattery2 Voltage Low";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 140:
                    {
                        historyEvent.Message = "PowerModuleBattery2 Voltage Low Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 141:
                    {
                        historyEvent.Message = "PowerModuleOverCurrent";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 142:
                    {
                        historyEvent.Message = "PowerModuleOverCurrent Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 143:
                    {
                        historyEvent.Message = "PowerModuleTrouble";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 144:
                    {
                        historyEvent.Message = "PowerModuleTrouble Restore";
                        historyEvent.MessageParameters.Add(paramOne.ToString());
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                // Door branches that go through EntityNameTypes.Doors add the configured door name
                // and then the number. Codes 145 and 146 are ArmEvents and codes 147 and 148 are
                // Alarms.
                case 145:
                    {
                        historyEvent.Message = "DoorMissing";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 146:
                    {
                        historyEvent.Message = "DoorMissing Restore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.ArmEvents;

                        break;
                    }
                case 147:
                    {
                        historyEvent.Message = "DoorTamper";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 148:
                    {
                        historyEvent.Message = "DoorTamper Restore";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                // Codes 149 to 151 and 161 to 166 use the user-and-area formatter, so paramTwo is
                // resolved against area names. Unlike the arm codes, they add no key suffix, even
                // when paramTwo is 0.
                case 149:
                    {
                        historyEvent.Message = "DoorCycledByUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne,paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 150:
                    {
                        historyEvent.Message = "DoorGrantedByUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 151:
                    {
                        historyEvent.Message = "DoorDeniedByUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;
                        break;
                    }
                // Codes 152 to 158 and 167 to 171 identify the door by paramOne alone and do not
                // read paramTwo.
                case 152:
                    {
                        historyEvent.Message = "DoorGrantedByRTE";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 153:
                    {
                        historyEvent.Message = "DoorGrantedByRTX";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 154:
                    {
                        historyEvent.Message = "DoorDeniedByRTESecured";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 155:
                    {
                        historyEvent.Message = "DoorDeniedByRTXSecured";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 156:
                    {
                        historyEvent.Message = "DoorRestoral";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 157:
                    {
                        historyEvent.Message = "DoorLockedAutomatically";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 158:
                    {
                        historyEvent.Message = "DoorUnlockedAutomatically";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // The door open trouble and alarm codes, 159 and 160, resolve the door the same
                // way as 152 to 158 but are categorised as Alarms.
                case 159:
                    {
                        historyEvent.Message = "DoorOpenTrouble";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 160:
                    {
                        historyEvent.Message = "DoorOpenAlarm";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.Alarms;

                        break;
                    }
                case 161:
                    {
                        historyEvent.Message = "DoorUnlockedByUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 162:
                    {
                        historyEvent.Message = "DoorLockedByUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 163:
                    {
                        historyEvent.Message = "DoorSecuredByUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 164:
                    {
                        historyEvent.Message = "DoorAccessDeniedCodeUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 165:
                    {
                        historyEvent.Message = "DoorAccessDeniedCardUser";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 166:
                    {
                        historyEvent.Message = "DoorDeniedtoUserSecured";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForUserArea(paramOne, paramTwo));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 167:
                    {
                        historyEvent.Message = "DoorUnlockCmdFailSecured";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 168:
                    {
                        historyEvent.Message = "DoorSecureCmdFailOutWindow";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 169:
                    {
                        historyEvent.Message = "DoorCycleCmdFailSecured";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 170:
                    {
                        historyEvent.Message = "DoorSecureCmdFailWrongLevel";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                case 171:
                    {
                        historyEvent.Message = "DoorCmdFailWrongResponse";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Doors, paramOne));
                        historyEvent.EventCategory = EventCategories.DisarmedAlarms;

                        break;
                    }
                // Resolves paramOne as a user through the generic formatter, which gives the same
                // name-and-number pair as FormatMessageParametersForUser. The category is
                // ArmEvents.
                case 172:
                    {
                        historyEvent.Message = "UserPanicAlarmThroughApp";
                        historyEvent.MessageParameters.AddRange(FormatMessageParametersForEntityTypeParam(EntityNameTypes.Users, paramOne));
                        historyEvent.EventCategory = EventCategories.ArmEvents;
                        break;
                    }
                // Any code without a case lands here: 173 to 255 from a record, or any other int,
                // including negatives, from the field overload. The formatted base key is thrown
                // away and replaced by Unknown, no parameters are added, and the final message
                // becomes UNKNOWN EVENT[].
                default:
                    {
                        historyEvent.Message = "UNKNOWN EVENT";
                        historyEvent.MessageLookupKey = "Unknown";
                        historyEvent.EventCategory = EventCategories.UnknownEvents;
                        break;
                    }
            }

            // Runs after every branch, default included, so every Message ends in a bracketed list
            // of the parameters joined by a comma and a space, with empty strings kept. The
            // parameters empty name and 12 give [, 12], and no parameters give []. Parse creates a
            // new event on each call, so the list is appended only once.
            historyEvent.Message =  historyEvent.Message + "[" + string.Join(", ", historyEvent.MessageParameters) + "]";
            return historyEvent;
        }

        /// <summary>
        /// The single name resolver behind every formatter. It maps the entity type to the matching
        /// provider collection, returns the trimmed name, and writes an Info log entry for each
        /// lookup that reaches the end.
        /// </summary>
        private string GetEntityNameByType(EntityNameTypes entityNameTypes, int entityIndex)
        {
            var tEntityName = string.Empty;

            // The name source is chosen per lookup. When a service provider is present, names come
            // from its Configured* dictionaries; otherwise every name is empty. A name that is not
            // found is always an empty string, never null.
            if (_serviceProvider != null)
            {
                // Points are the only type read through GetPointName, because their collection
                // holds PointDetail values rather than plain strings.
                switch (entityNameTypes)
                {
                    case EntityNameTypes.Users:
                        tEntityName = GetEntityName(_serviceProvider.ConfiguredUserNames, entityIndex);
                        break;
                    case EntityNameTypes.Areas:
                        tEntityName = GetEntityName(_serviceProvider.ConfiguredAreaNames, entityIndex);
                        break;
                    case EntityNameTypes.Doors:
                        tEntityName = GetEntityName(_serviceProvider.ConfiguredDoorNames, entityIndex);
                        break;
                    case EntityNameTypes.Outputs:
                        tEntityName = GetEntityName(_serviceProvider.ConfiguredOutputNames, entityIndex);
                        break;
                    case EntityNameTypes.Points:
                        tEntityName = GetPointName(_serviceProvider.ConfiguredPointDetails, entityIndex);
                        break;
                    // A type without a case returns at once, so this path, unlike the others,
                    // skips the Info log below.
                    default:
                        return string.Empty;
                }
            }
            else
            {
                tEntityName = string.Empty;
            }

            // Logs every lookup that gets this far, including empty results and the no-provider
            // path. The provider appears through its ToString. One parsed event can therefore
            // write several Info entries: one per name lookup plus one per formatter call.
            Log.Info($"entityName:{tEntityName}, _serviceProvider:{_serviceProvider}, type: {entityNameTypes}, idxParam: {entityIndex}");

            return tEntityName;
        }

        /// <summary>
        /// Looks the index up in a name dictionary and returns it trimmed. ContainsKey is checked
        /// before the indexer, so a missing key gives an empty string instead of a
        /// KeyNotFoundException. Its own provider test also makes it return empty when there is no
        /// provider, whoever calls it.
        /// </summary>
        private string GetEntityName(Dictionary<int, string> entityNames, int entityIndex)
        {
            if (_serviceProvider == null)
            {
                return string.Empty;
            }
            if (!entityNames.ContainsKey(entityIndex))
            {
                return string.Empty;
            }
            // Trim removes leading and trailing whitespace. A padded name such as "  Front  "
            // comes back as "Front", and a name made only of spaces becomes empty, just like a
            // missing one.
            return entityNames[entityIndex].Trim();
        }

        /// <summary>
        /// Follows the same rules as GetEntityName, but the dictionary maps point numbers to
        /// PointDetail, and the name is taken from the Text property and then trimmed.
        /// </summary>
        private string GetPointName(Dictionary<int, PointDetail> pointNames, int pointIndex)
        {
            if (_serviceProvider == null)
            {
                return string.Empty;
            }
            if (!pointNames.ContainsKey(pointIndex))
            {
                return string.Empty;
            }
            return pointNames[pointIndex].Text.Trim();
        }

        /// <summary>
        /// Returns four strings in a fixed order: user name, user number, area name, area number.
        /// The name slots are present even when empty, so the count is always four and the
        /// positions never shift. This is the only formatter that is public, so code outside the
        /// class can build the same list.
        /// </summary>
        public List<string> FormatMessageParametersForUserArea(int userParam, int areaParam)
        {
            var MessageParams = new List<string>();
            MessageParams.Add(GetEntityNameByType(EntityNameTypes.Users, userParam));
            MessageParams.Add(userParam.ToString());
            MessageParams.Add(GetEntityNameByType(EntityNameTypes.Areas, areaParam));
            MessageParams.Add(areaParam.ToString());

            var result = MessageParams;
            // Indexing 0 to 3 is safe here because exactly four items were just added.
            Log.Info("FormatMessageParametersForUserArea Result " +
                $"MP1:{result[0]}, MP2: {result[1]}, MP3: {result[2]}, MP4: {result[3]}");
            return result;
        }

        /// <summary>
        /// Uses the same four-slot layout as the user-and-area formatter, but the first pair comes
        /// from point details. The keyswitch codes 51 to 53 use it.
        /// </summary>
        private List<string> FormatMessageParametersForZoneArea(int zoneParam, int areaParam)
        {
            var MessageParams = new List<string>();
            MessageParams.Add(GetEntityNameByType(EntityNameTypes.Points, zoneParam));
            MessageParams.Add(zoneParam.ToString());
            MessageParams.Add(GetEntityNameByType(EntityNameTypes.Areas, areaParam));
            MessageParams.Add(areaParam.ToString());

            var result = MessageParams;
            Log.Info("FormatMessageParametersForZoneArea Result " +
                $"MP1:{result[0]}, MP2: {result[1]}, MP3: {result[2]}, MP4: {result[3]}");
            return result;
        }

        /// <summary>
        /// Two slots: user name, then user number. Used by Duress, and by DateTimeSet for any value
        /// other than 998.
        /// </summary>
        private List<string> FormatMessageParametersForUser(int userParam)
        {
            var MessageParams = new List<string>();
            MessageParams.Add(GetEntityNameByType(EntityNameTypes.Users, userParam));
            MessageParams.Add(userParam.ToString());

            var result = MessageParams;
            Log.Info("FormatMessageParametersForUser Result " +
                $"MP1:{result[0]}, MP2: {result[1]}");
            return result;
        }

        /// <summary>
        /// Two slots: point text, then point number. Every zone and RF sensor branch that resolves
        /// paramOne as a point shares it.
        /// </summary>
        private List<string> FormatMessageParametersForZone(int zoneParam)
        {
            var MessageParams = new List<string>();
            MessageParams.Add(GetEntityNameByType(EntityNameTypes.Points, zoneParam));
            MessageParams.Add(zoneParam.ToString());

            var result = MessageParams;
            Log.Info("FormatMessageParametersForUser Result " +
                $"MP1:{result[0]}, MP2: {result[1]}");
            return result;
        }

        /// <summary>
        /// A generic two-slot form that takes the entity type from the caller. The door branches
        /// pass Doors and code 172 passes Users, so for Users the list it builds equals the one
        /// from FormatMessageParametersForUser.
        /// </summary>
        private List<string> FormatMessageParametersForEntityTypeParam(EntityNameTypes entityNameTypes, int entityParam)
        {
            var MessageParams = new List<string>();
            MessageParams.Add(GetEntityNameByType(entityNameTypes, entityParam));
            MessageParams.Add(entityParam.ToString());

            var result = MessageParams;
            Log.Info("FormatMessageParametersForEntityTypeParam " +
                $"MP1:{result[0]}, MP2: {result[1]}");
            return result;
        }
        /// <summary>
        /// A static logger shared by all instances. GetCurrentMethod inside a static field
        /// initializer runs in the type initializer, so DeclaringType is this class and log entries
        /// are named after it. Although it is declared after the methods, as a static field it is
        /// set before any instance method can run.
        /// </summary>
        private static readonly ILog Log =
        LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps paramOne of the arm and disarm codes to a key suffix. The arms are disjoint, so
        /// their order does not change the result. Anything not listed, such as 65, 996, 1000 or a
        /// negative value, gives _Unknown.
        /// </summary>
        private string LookupSubMessageKey(int p1)
        {
            switch(p1)
            {
                // Zero has its own suffix, _Quick, separate from the numbered range that follows.
                case 0:
                    return "_Quick";
                // Both bounds are inclusive, so exactly 64 values map to _User: 64 gives _User
                // while 65 gives _Unknown.
                case >= 1 and <= 64:
                    return "_User";
                // The listed values 994, 995, 997, 998 and 999 each get their own suffix. 996 is
                // not among them and falls to _Unknown.
                case 994:
                    return "_PowerUp";
                case 995:
                    return "_Telephone";
                case 997:
                    return "_Schedule";
                case 998:
                    return "_ALink";
                case 999:
                    return "_Installer";
                default:
                    return "_Unknown";
            }
        }
    }
}
