/*
 * Turns one eight-byte panel event-log record, or its already split fields, into a HistoryEvent
 * with a timestamp, a display message, a lookup key, a list of message parameters and an event
 * category. The byte overload checks the length, unpacks the fields and hands them to the field
 * overload. That overload switches on the event code to pick the text and category. For families
 * of codes it calls a private helper that appends a suffix to the lookup key and adds the
 * parameters in a fixed order. The helpers read area and point names from the optional service
 * provider and use empty names when none was supplied. After the switch the parameters are copied
 * into the message inside square brackets, so every branch must add its parameters before that
 * final step.
 */
using System;
using System.Linq;
using Mode2Protocol;
using ServiceModel;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using log4net;

namespace Mode2Protocol.PanelService.EventLogDataParser
{
    /// <summary>
    /// Holds no per-call state besides the provider reference set at construction. Each Parse call
    /// builds and returns its own HistoryEvent, and the helpers only change that event.
    /// </summary>
    public class AmaxEventLogDataParser : IEventLogDataParser
    {
        /// <summary>
        /// Null when the parameterless constructor is used. All three helpers that need names test
        /// it first and add empty strings in place of area and point names, so parsing works
        /// without a provider.
        /// </summary>
        private readonly IPanelServiceProvider _serviceProvider;

        /// <summary>
        /// Leaves the provider null. Parsed events still carry area, point and source numbers, but
        /// every name parameter comes out as an empty string.
        /// </summary>
        public AmaxEventLogDataParser()
        {

        }

        /// <summary>
        /// With a provider, point numbers and area numbers taken from the log are used directly as
        /// indexes into its configured point details and area names.
        /// </summary>
        public AmaxEventLogDataParser(IPanelServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The format "{0:0000}" pads the event code to four digits, so code 7 gives
        /// EventMessage_00_0007. Helpers and some cases then append a suffix such as _User or
        /// _MODULE1 to this base.
        /// </summary>
        private const string MessageLookupString = "EventMessage_00_{0:0000}";

        /// <summary>
        /// Expects the fixed record layout unpacked below: bytes 0 to 3 hold the timestamp, bytes 4
        /// and 5 the first parameter, byte 6 the event code and byte 7 the second parameter.
        /// </summary>
        public HistoryEvent Parse(byte[] eventLogData)
        {
            if (eventLogData == null)
            {
                throw new ArgumentNullException("eventLogData");
            }
            // Any length other than exactly eight is rejected before indexing. This keeps the
            // fixed offsets used below inside the array, and it also refuses longer buffers rather
            // than reading their first eight bytes.
            if (eventLogData.Length != 8)
            {
                throw new ArgumentException("Must have length of 8", "eventLogData");
            }
            // The first parameter spans two bytes, low byte 4 and high byte 5, so it ranges from 0
            // to 65535. For example, byte 4 = 0x2C and byte 5 = 0x01 give 1 * 256 + 44 = 300. The
            // event code and second parameter are single bytes, 0 to 255. Only the first four
            // bytes go to the ToDateTime extension.
            return Parse(eventLogData.Take(4).ToArray().ToDateTime(), eventLogData[6], (eventLogData[5] * 256) + eventLogData[4], eventLogData[7]);
        }

        /// <summary>
        /// Can be called directly with fields that never came from a byte record. Nothing here
        /// range-checks them: the event code is matched against the switch as given, and both
        /// parameters go to the helpers and lookups unchanged.
        /// </summary>
        public HistoryEvent Parse(DateTime timestamp, int eventCode, int paramOne, int paramTwo)
        {
            // The helpers change this same instance and return it. Assigning their return value
            // back to result therefore keeps the one object that the final message step reads.
            var result = new HistoryEvent();
            result.Timestamp = timestamp;
            // The numbered key is set before the switch so that cases and helpers can append
            // suffixes to it. Only the default case replaces it outright.
            result.MessageLookupKey = string.Format(MessageLookupString, eventCode);

            // Each case sets the message text and category. The parameters follow one of a few
            // patterns: none, the raw first parameter, both raw parameters, or the list built by a
            // helper. A maintainer adding a code should pick the pattern that matches how the
            // panel fills the two parameters.
            switch (eventCode)
            {
                // Plain status events set only text and category and add no parameters, so their
                // final message ends in empty brackets, such as SYSTEM RESET[].
                case 0:
                    result.Message = "SYSTEM RESET";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 1:
                    result.Message = "BURG ALARM";
                    // Point events carry the point number in the first parameter and the area
                    // number in the second. The helper resolves both numbers to names and adds
                    // four entries.
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 2:
                    result.Message = "BURG ALARM RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 3:
                    result.Message = "BURG 24-HOUR";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 4:
                    result.Message = "BURG 24-HOUR RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 5:
                    result.Message = "SENSOR FAULT";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 6:
                    result.Message = "SENSOR FAULT RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 7:
                    result.Message = "SENSOR BYPASS";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 8:
                    result.Message = "SENSOR BYPASS RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 9:
                    result.Message = "SENSOR TAMPER";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 10:
                    result.Message = "SENSOR TAMPER RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 11:
                    result.Message = "ARM AWAY";
                    // Arming events reuse the first parameter as the arming source, which the
                    // helper turns into a key suffix. The second parameter is still the area.
                    result = UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingDisarming;
                    break;
                case 12:
                    result.Message = "DISARM AWAY";
                    result = UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingDisarming;
                    break;
                case 13:
                    result.Message = "ARM STAY";
                    result = UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingDisarming;
                    break;
                case 14:
                    result.Message = "DISARM STAY";
                    result = UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingDisarming;
                    break;
                // Keypad panic, fire and emergency are filed as alarms but, unlike point alarms,
                // add no parameters.
                case 15:
                    result.Message = "KEYPAD PANIC";
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 16:
                    result.Message = "KEYPAD FIRE";
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 17:
                    result.Message = "KEYPAD EMERGENCY";
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 18:
                    result.Message = "DURESS";
                    // Duress adds both raw values as plain numbers, without any name lookup.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.ArmingDisarming;
                    break;
                case 19:
                    result.Message = "KEYPAD TOOMUCH RETRY";
                    // Only the first parameter is reported here; the second is not added.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 20:
                    result.Message = "BATTERY LOW";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 21:
                    result.Message = "BATTERY RESTORE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 22:
                    result.Message = "AC FAIL";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 23:
                    result.Message = "AC RESTORE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 24:
                    result.Message = "AUX POWER";
                    // The raw first parameter is added as a number with no name lookup. The same
                    // one-parameter pattern repeats for the communication, output, printer module,
                    // receiver, repeater and keyfob codes below.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 25:
                    result.Message = "AUX POWER RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 26:
                    result.Message = "COMM TEST";
                    // Only zero selects _Auto; any other value, not just one, selects _Manual. For
                    // example, code 26 with first parameter 0 gives EventMessage_00_0026_Auto. No
                    // parameters are added, so the message becomes COMM TEST[].
                    if (paramOne == 0)
                    {
                        result.MessageLookupKey += "_Auto";
                    }
                    else
                    {
                        result.MessageLookupKey += "_Manual";
                    }
                    result.EventCategory = EventCategories.Message;
                    break;
                case 27:
                    result.Message = "CONFIG CHANGED";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 28:
                    result.Message = "COMM FAIL";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 29:
                    result.Message = "COMM RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 30:
                    result.Message = "EXTERNAL MODULE FAULT";
                    // External module fault and restore pass only the first parameter to the
                    // helper. The second parameter is not used for these codes.
                    result = UpdateValuesForExternalModuleSource(result, paramOne);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 31:
                    result.Message = "EXTERNAL MODULE RESTORE";
                    result = UpdateValuesForExternalModuleSource(result, paramOne);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 32:
                    result.Message = "EXTERNAL MODULE TAMPER";
                    // Tamper uses a separate helper with different ranges from the fault helper.
                    // It treats 0 as onboard and has no relay-output or IP-module range, so 134
                    // falls to _Unknown there.
                    result = UpdateValuesForExternalModuleTamperSource(result, paramOne);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 33:
                    result.Message = "EXTERNAL MODULE TAMPER RESTORE";
                    result = UpdateValuesForExternalModuleTamperSource(result, paramOne);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 34:
                    result.Message = "DATE TIME SET";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 35:
                    result.Message = "USER CODE CHANGE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 36:
                    result.Message = "ENTER PROGRAM MODE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 37:
                    result.Message = "EXIT PROGRAM MODE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 38:
                    result.Message = "PHONE LINE FAIL";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 39:
                    result.Message = "PHONE LINE RESTORE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 40:
                    result.Message = "PANIC 24-HOUR";
                    // The 24-hour panic and fire events use the same area/point helper as
                    // burglary, so they get the same four parameters.
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 41:
                    result.Message = "PANIC 24-HOUR RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 42:
                    result.Message = "FIRE 24-HOUR";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 43:
                    result.Message = "FIRE 24-HOUR RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 44:
                    result.Message = "FIRE UNVERIFIED";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 45:
                    result.Message = "OUTPUT FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 46:
                    result.Message = "OUTPUT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 47:
                    result.Message = "DAYLIGHT SAVING TIME +1h";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 48:
                    result.Message = "DAYLIGHT SAVING TIME -1h";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 49:
                    result.Message = "FAULT OVERRIDE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 50:
                    result.Message = "PANEL ACCESS";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 51:
                    result.Message = "SOFTWARE UPDATE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 52:
                    result.Message = "REMOTELINK SUCCESS";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 53:
                    result.Message = "CLOCK FAIL";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 54:
                    result.Message = "TAMPERZONE TAMPER";
                    // Tamper-zone, zone extension and delay-exit events are also point events.
                    // They go through the same helper, so a point and area must be present in the
                    // record.
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 55:
                    result.Message = "TAMPERZONE TAMPER RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 56:
                    result.Message = "ZONE EXT FAULT";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 57:
                    result.Message = "ZONE EXT FAULT RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 58:
                    result.Message = "DELAY EXIT";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 59:
                    result.Message = "DELAY EXIT RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingDisarming;
                    break;
                case 60:
                    result.Message = "BURG ALARM VERIFIED";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 61:
                    result.Message = "BURG ALARM UNVERIFIED";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 62:
                    result.Message = "IP MODULE FAULT";
                    // 134 and 250 are the same two values that UpdateValuesForExternalModuleSource
                    // maps to _IpModule. Any other value leaves the numbered key with no suffix.
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    // Fault adds both raw parameters whatever the first one is. This differs from
                    // the restore case and the other IP module cases.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 63:
                    result.Message = "IP MODULE RESTORE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    result.EventCategory = EventCategories.Message;
                    break;
                case 64:
                    result.Message = "PRINTER MISSING";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 65:
                    result.Message = "PRINTER MISSING RESTORE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 66:
                    result.Message = "PRINTER ERROR";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 67:
                    result.Message = "PRINTER ERROR RESTORE";
                    result.EventCategory = EventCategories.Message;
                    break;
                case 68:
                    result.Message = "PRINTER MODULE MISSING";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 69:
                    result.Message = "PRINTER MODULE MISSING RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 70:
                    result.Message = "RF RECEIVER MISSING";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 71:
                    result.Message = "RF RECEIVER MISSING RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 72:
                    result.Message = "RF RECEIVER TAMPER";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 73:
                    result.Message = "RF RECEIVER TAMPER RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 74:
                    result.Message = "RF RECEIVER FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 75:
                    result.Message = "RF RECEIVER FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 76:
                    result.Message = "RF RECEIVER JAM";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 77:
                    result.Message = "RF RECEIVER JAM RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 78:
                    result.Message = "RF RECEIVER CONFIGURATION CONFLICT";
                    // Both conflict codes go through the same helper with the same message text.
                    // Only the numbered lookup key, built from the event code, tells them apart.
                    result = UpdateReceiverConfigurationConflictSource(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 79:
                    result.Message = "RF RECEIVER CONFIGURATION CONFLICT";
                    result = UpdateReceiverConfigurationConflictSource(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 80:
                    result.Message = "RF POINT MISSING";
                    // RF point events resolve the point and area through the shared helper. Their
                    // first parameter must therefore be a valid point index whenever a provider is
                    // present.
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 81:
                    result.Message = "RF POINT MISSING RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 82:
                    result.Message = "RF POINT BATTERY FAULT";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 83:
                    result.Message = "RF POINT BATTERY FAULT RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 84:
                    result.Message = "RF POINT FAULT";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 85:
                    result.Message = "RF POINT FAULT RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 86:
                    result.Message = "RF REPEATER MISSING";
                    // Repeater and keyfob events carry only a device number in the first
                    // parameter. They add it raw because there is no configured name list for them
                    // here.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 87:
                    result.Message = "RF REPEATER MISSING RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 88:
                    result.Message = "RF REPEATER BATTERY FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 89:
                    result.Message = "RF REPEATER BATTERY FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 90:
                    result.Message = "RF REPEATER TAMPER";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 91:
                    result.Message = "RF REPEATER TAMPER RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 92:
                    result.Message = "RF REPEATER AC FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 93:
                    result.Message = "RF REPEATER AC FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 94:
                    result.Message = "RF KEYFOB BATTERY FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 95:
                    result.Message = "RF KEYFOB BATTERY FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 96:
                    result.Message = "RF KEYFOB PANIC ALARM";
                    // Keyfob panic and silent alarms are the only one-parameter codes filed as
                    // alarms.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 97:
                    result.Message = "RF KEYFOB SILENT ALARM";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Alarm;
                    break;
                case 98:
                    result.Message = "RF CHANGE KEYFOB";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 99:
                    result.Message = "RF POINT ENCLOSURE TAMPER";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 100:
                    result.Message = "RF POINT ENCLOSURE TAMPER RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 101:
                    result.Message = "RF POINT MISSING ALARM";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 102:
                    result.Message = "RF POINT MISSING ALARM RESTORE";
                    result = FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.Message;
                    break;
                case 103:
                    result.Message = "SERVICE MODE ON";
                    // Service mode on and off add both raw parameters without looking up any
                    // names.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 104:
                    result.Message = "SERVICE MODE OFF";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.Message;
                    break;
                case 105:
                    result.Message = "IP MODULE CFG CHANGE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    else
                    {
                        // Only this IP module case falls back to adding the raw first parameter
                        // when the value matches neither module value. When it does match, no
                        // parameter is added and the suffix carries the meaning.
                        result.MessageParameters.Add(string.Format("{0}", paramOne));
                    }
                    result.EventCategory = EventCategories.Message;
                    break;
                case 106:
                    result.Message = "IP MODULE NETWORK TROUBLE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    // Network trouble, network restore and both push cases add a key suffix only
                    // and no parameters, so their messages end in empty brackets.
                    result.EventCategory = EventCategories.Message;
                    break;
                case 107:
                    result.Message = "IP MODULE NETWORK RESTORE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    result.EventCategory = EventCategories.Message;
                    break;
                case 108:
                    result.Message = "PUSH FAIL";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    result.EventCategory = EventCategories.Message;
                    break;
                case 109:
                    result.Message = "PUSH RESTORE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey += "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey += "_MODULE2";
                    }
                    result.EventCategory = EventCategories.Message;
                    break;
                case 110:
                    break;
                case 111:
                    break;
                // Codes 112 to 255 from a byte record, and any code outside 0 to 111 passed to the
                // field overload, land here.
                default:
                    result.Message = "UNKNOWN EVENT";
                    // The numbered key is discarded so that every unrecognised code shares the
                    // single Unknown key. Any parameters are also left out, so the message becomes
                    // UNKNOWN EVENT[].
                    result.MessageLookupKey = "Unknown";
                    result.EventCategory = EventCategories.Unknown;
                    break;
            }

            // Runs after every branch, including the default. The parameters are joined with
            // comma-space inside brackets, with no space before the bracket. For example, AUX
            // POWER with first parameter 3 becomes AUX POWER[3], and a burglary alarm for point 5
            // in area 1 without a provider becomes BURG ALARM[, 1, , 5]. The collection must
            // already exist on a new HistoryEvent, because nothing here creates it.
            result.Message = result.Message + "[" + String.Join(", ", result.MessageParameters) + "]";

            return result;
        }

        /// <summary>
        /// Appends exactly four entries in a fixed order: area name, area number, point name, point
        /// number. The point number comes from the first parameter and the area number from the
        /// second, which is the reverse of the order they are added in.
        /// </summary>
        private HistoryEvent FormatMessageParametersForPointArea(HistoryEvent result, int paramOne, int paramTwo)
        {
            // Area names are trimmed of surrounding whitespace, but the point text taken below is
            // used as stored.
            string areaName = _serviceProvider != null
                ? _serviceProvider.ConfiguredAreaNames[paramTwo].Trim()
                : string.Empty;

            string pointName = _serviceProvider != null
                ? _serviceProvider.ConfiguredPointDetails[paramOne].Text
                : string.Empty;

            // The null-coalescing keeps null names out of the parameter list, so the final join
            // never meets a null entry.
            result.MessageParameters.Add(areaName ?? "");           //area name
            result.MessageParameters.Add(string.Format("{0}", paramTwo));    //area number
            result.MessageParameters.Add(pointName ?? "");          //point name
            result.MessageParameters.Add(string.Format("{0}", paramOne));    //point number

            return result;
        }

        /// <summary>
        /// The source id is added once before branching, then again in every branch except the
        /// onboard one. So id 5 yields the suffix _Keypad and parameters 5, 5, giving EXTERNAL
        /// MODULE TAMPER[5, 5], while id 0 yields _OnboardTamper and the single parameter 0.
        /// </summary>
        private HistoryEvent UpdateValuesForExternalModuleTamperSource(HistoryEvent historyEvent, int externalModuleTamperSourceId)
        {
            historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());

            if (externalModuleTamperSourceId == 0)
            {
                historyEvent.MessageLookupKey += "_OnboardTamper";
            }
            else if (externalModuleTamperSourceId >= 1 &&
                     externalModuleTamperSourceId <= 16)
            {
                // Ranges are inclusive at both ends. Ids 17 to 101, and any id above 108, fall
                // through to _Unknown.
                historyEvent.MessageLookupKey += "_Keypad";
                historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());
            }
            else if (externalModuleTamperSourceId >= 102 &&
                     externalModuleTamperSourceId <= 108)
            {
                historyEvent.MessageLookupKey += "_InputModule";
                historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());
            }
            else
            {
                historyEvent.MessageLookupKey += "_Unknown";
                historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());
            }

            return historyEvent;
        }

        /// <summary>
        /// Adds one key suffix from the arming source and three parameters: area name, area number,
        /// then source number. For example, ARM AWAY with source 3 in area 2 and no provider gives
        /// the key EventMessage_00_0011_User and the message ARM AWAY[, 2, 3].
        /// </summary>
        private HistoryEvent UpdateValuesForArming(HistoryEvent historyEvent, int armingSourceId, int paramTwo)
        {

            switch (armingSourceId)
            {
                case 0:
                    historyEvent.MessageLookupKey += "_Installer";
                    break;
                case 251:
                    historyEvent.MessageLookupKey += "_RPC";
                    break;
                case 252:
                    historyEvent.MessageLookupKey += "_Remote";
                    break;
                case 253:
                    historyEvent.MessageLookupKey += "_QuickArm";
                    break;
                case 254:
                    historyEvent.MessageLookupKey += "_KeySwitch";
                    break;
                // Every value not listed above is treated as a user. That includes 1 to 250, 255,
                // and the larger values a two-byte first parameter can carry.
                default:
                    historyEvent.MessageLookupKey += "_User";
                    break;
            }

            // Uses the same provider lookup as the point helper. The area index is the second
            // parameter, which is at most 255 when it came from a byte record.
            string areaName = _serviceProvider != null
                ? _serviceProvider.ConfiguredAreaNames[paramTwo].Trim()
                : string.Empty;

            // The third entry is the arming source rather than a point, so arming messages have
            // three parameters instead of four.
            historyEvent.MessageParameters.Add(areaName ?? "");                  //area name
            historyEvent.MessageParameters.Add(string.Format("{0}", paramTwo));     //area number
            historyEvent.MessageParameters.Add(string.Format("{0}", armingSourceId)); //user number

            return historyEvent;
        }

        private HistoryEvent UpdateValuesForExternalModuleSource(HistoryEvent historyEvent, int externalModuleSourceId)
        {
            // The source id is the only parameter this helper adds, whichever suffix is chosen
            // below.
            historyEvent.MessageParameters.Add(externalModuleSourceId.ToString());

            // The ranges are inclusive and do not overlap, so the order of the tests does not
            // change the outcome. Id 0 matches none of them and falls to _Unknown, unlike in the
            // tamper helper.
            if (externalModuleSourceId >= 1 &&
                externalModuleSourceId <= 16)
            {
                historyEvent.MessageLookupKey += "_Keypad";
            }
            else if (externalModuleSourceId >= 102 &&
                     externalModuleSourceId <= 108)
            {
                historyEvent.MessageLookupKey += "_InputModule";
            }
            else if (externalModuleSourceId >= 150 &&
                     externalModuleSourceId <= 151)
            {
                historyEvent.MessageLookupKey += "_RelayOutputModule";
            }
            else if (externalModuleSourceId == 134 ||
                     externalModuleSourceId == 250)
            {
                // 134 and 250 are the same values the IP module event codes test for their
                // _MODULE1 and _MODULE2 suffixes.
                historyEvent.MessageLookupKey += "_IpModule";
            }
            else
            {
                historyEvent.MessageLookupKey += "_Unknown";
            }

            return historyEvent;
        }

        /// <summary>
        /// Uses the first parameter both to choose a key suffix and as the point index for the name
        /// lookup, whatever range it falls in. It then adds the same four-entry list as the point
        /// helper.
        /// </summary>
        private HistoryEvent UpdateReceiverConfigurationConflictSource(HistoryEvent historyEvent, int sourceId, int paramTwo)
        {
            // The ranges are inclusive. The first parameter is tested as given, so the two-byte
            // value from the record decides which branch matches.
            if (sourceId >= 1 && sourceId <= 64)           // 1 - 64 = RF Zone
            {
                historyEvent.MessageLookupKey += "_RfZone";
            }
            else if (sourceId >= 65 && sourceId <= 72)     // 65 - 72 = RF Repeater
            {
                historyEvent.MessageLookupKey += "_RfRepeater";
            }
            else if (sourceId >= 256 && sourceId <= 506)   // Arming / Disarming
            {
                // Values 256 to 506 need a non-zero high byte, byte 5, in a byte record. Only the
                // two-byte first parameter can reach this range.
                historyEvent.MessageLookupKey += "_User";
            }
            else
            {
                // Zero, 73 to 255, and anything above 506 fall here.
                historyEvent.MessageLookupKey += "_Unknown";
            }

            // Unlike the other helpers, this area name is not trimmed, so any stored padding
            // reaches the message.
            string areaName = _serviceProvider != null
                ? _serviceProvider.ConfiguredAreaNames[paramTwo]
                : string.Empty;

            // When no provider is set, both names are empty strings and only the two numbers carry
            // information.
            string pointName = _serviceProvider != null
                ? _serviceProvider.ConfiguredPointDetails[sourceId].Text
                : string.Empty;

            // Uses the same entry order as FormatMessageParametersForPointArea, so both kinds of
            // event list area name, area number, point name and point number.
            historyEvent.MessageParameters.Add(areaName ?? "");                  //area name
            historyEvent.MessageParameters.Add(string.Format("{0}", paramTwo));     //area number
            historyEvent.MessageParameters.Add(pointName ?? "");                 //point name
            historyEvent.MessageParameters.Add(string.Format("{0}", sourceId));     //point number

            return historyEvent;
        }
    }
}
