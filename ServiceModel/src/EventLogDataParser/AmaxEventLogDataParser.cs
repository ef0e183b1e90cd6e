/*
 * Turns an 8-byte panel event log record into a HistoryEvent that holds a timestamp, a display
 * message, a resource lookup key, a list of message parameters and an event category. The byte
 * overload checks the record and splits it into a timestamp, an event code and two numeric
 * parameters. It then hands these to the value overload, which callers can also use directly. That
 * overload builds a base lookup key from the event code, and a large switch sets the English
 * message and the category; for many codes it also calls a private helper that appends a
 * source-specific suffix to the key and adds parameters. The helpers look up area and point names
 * through the optional panel service provider, and the parameters are finally appended to the
 * message in brackets.
 */
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using ServiceModel.Model;
using System;
using System.Linq;

namespace ServiceModel.EventLogDataParser
{
    /// <summary>
    /// Parses the event log record.
    /// </summary>
    public class AmaxEventLogDataParser : IEventLogDataParser
    {
        #region Variables
        /// <summary>
        /// Supplies the configured area names and point details that put readable names into the
        /// parameters. It stays null when the parameterless constructor is used. Every helper that
        /// reads it then adds empty strings in place of names, so parsing still works without a
        /// provider.
        /// </summary>
        private readonly IPanelServiceProvider _serviceProvider;
        /// <summary>
        /// Composite format for the base lookup key, with the event code padded to four digits:
        /// code 7 gives EventMessage_00_0007 and code 105 gives EventMessage_00_0105. Cases and
        /// helpers append suffixes to this base, and unrecognised codes replace it entirely.
        /// </summary>
        private const string MessageLookupString = "EventMessage_00_{0:0000}";
        /// <summary>
        /// One logger is shared by all instances. In a static field initializer GetCurrentMethod
        /// returns the type initializer, so DeclaringType resolves to this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AmaxEventLogDataParser" /> class.
        /// </summary>
        public AmaxEventLogDataParser()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmaxEventLogDataParser" /> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public AmaxEventLogDataParser(IPanelServiceProvider serviceProvider)
        {
            // Stored as given, with no null check. Passing null behaves like the parameterless
            // constructor, because every helper tests the field for null before reading names.
            _serviceProvider = serviceProvider;
        }
        #endregion


        /// <summary>
        /// Parses the specified event log data.
        /// </summary>
        /// <param name="eventLogData">The event log data.</param>
        /// <returns>
        /// The <see cref="HistoryEvent" />.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">The events log data can not be null. - eventLogData</exception>
        /// <exception cref="System.ArgumentException">The events log data is not 8 bytes long. - eventLogData</exception>
        public HistoryEvent Parse(byte[] eventLogData)
        {
            // A null record is rejected before any indexing, so the caller gets an
            // ArgumentNullException naming the parameter instead of a NullReferenceException from
            // the byte reads below.
            if (eventLogData == null)
            {
                throw new ArgumentNullException(@"eventLogData");
            }

            // Exactly eight bytes are needed because the reads below use fixed offsets 0 to 7. A
            // shorter record would throw IndexOutOfRangeException and a longer one would have its
            // extra bytes ignored, so both are refused here.
            if (eventLogData.Length != 8)
            {
                throw new ArgumentException(@"Must have length of 8", @"eventLogData");
            }

            // Bytes 0 to 3 form the timestamp. They are copied into a new four-byte array and
            // converted by the ToDateTime extension, which defines how those bytes encode the
            // date.
            DateTime timestamp = eventLogData.Take(4).ToArray().ToDateTime();
            // Byte 6 holds the event code, so codes read from a record range from 0 to 255. The
            // code sits after the first parameter's two bytes, not next to the timestamp.
            int eventCode = eventLogData[6];
            // Bytes 4 and 5 form the first parameter as a 16-bit value with the low byte first.
            // For example, byte 4 = 0x2C and byte 5 = 0x01 give 1 * 256 + 44 = 300. The range is 0
            // to 65535, which is why the helpers can test ranges above 255 for it.
            int paramOne = ((eventLogData[5] * 256) + eventLogData[4]);
            // Byte 7 is the second parameter, 0 to 255; the name-lookup helpers use it as the area
            // index.
            int paramTwo = eventLogData[7];

            // Delegates to the value overload so both entry points share one decoding table.
            return this.Parse(timestamp, eventCode, paramOne, paramTwo);
        }

        /// <summary>
        /// Parses the specified time stamp.
        /// </summary>
        /// <param name="timestamp">The time stamp.</param>
        /// <param name="eventCode">The event code.</param>
        /// <param name="paramOne">The data 1.</param>
        /// <param name="paramTwo">The data 2.</param>
        /// <returns>
        /// The <see cref="HistoryEvent" />.
        /// </returns>
        public HistoryEvent Parse(DateTime timestamp, int eventCode, int paramOne, int paramTwo)
        {
            // A new event is created per call. The helpers change and return this same instance,
            // so the result = helper(result, ...) assignments below keep the same object. This
            // code never creates MessageParameters, so it relies on HistoryEvent providing a list.
            HistoryEvent result = new HistoryEvent();
            // The timestamp is stored as passed; the value overload applies no range check to it
            // or to the parameters.
            result.Timestamp = timestamp;
            // The base key is set before the switch because every suffixing case and helper
            // appends to it. The default branch overwrites it with Unknown instead.
            result.MessageLookupKey = string.Format(MessageLookupString, eventCode);
            // Each case sets the message text, optionally adds parameters or key suffixes, and
            // sets the category. Cases read only the parameters they need and ignore the rest.
            switch (eventCode)
            {
                // Any code outside 0 to 111 lands here, including negative values passed to the
                // value overload. Such an event gets no parameters, so its final message is
                // UNKNOWN EVENT[].
                default:
                    result.Message = "UNKNOWN EVENT";
                    // Replacing the formatted base key means every unrecognised code shares the
                    // single key Unknown rather than a per-code key.
                    result.MessageLookupKey = "Unknown";
                    result.EventCategory = EventCategories.NoEvents;
                    break;
                // Codes without parameters still pass through the bracket step at the end, giving
                // SYSTEM RESET[].
                case 0:
                    result.Message = "SYSTEM RESET";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 1:
                    result.Message = "BURG ALARM";
                    // Adds four parameters in the order area name, area number, point name, point
                    // number. The point comes from the first parameter and the area from the
                    // second.
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 2:
                    result.Message = "BURG ALARM RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 3:
                    result.Message = "BURG 24-HOUR";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 4:
                    result.Message = "BURG 24-HOUR RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 5:
                    result.Message = "SENSOR FAULT";
                    // Sensor fault, bypass and tamper codes add the same four point-area
                    // parameters as the alarm codes but are categorised as system events.
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 6:
                    result.Message = "SENSOR FAULT RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 7:
                    result.Message = "SENSOR BYPASS";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 8:
                    result.Message = "SENSOR BYPASS RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 9:
                    result.Message = "SENSOR TAMPER";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 10:
                    result.Message = "SENSOR TAMPER RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 11:
                    result.Message = "ARM AWAY";
                    // Here the first parameter is the arming source, which selects a key suffix.
                    // For example, code 11 with source 5 and area 2 yields key
                    // EventMessage_00_0011_User and parameters area name, 2, 5.
                    result = this.UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingEvent;
                    break;
                case 12:
                    result.Message = "DISARM AWAY";
                    result = this.UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingEvent;
                    break;
                case 13:
                    result.Message = "ARM STAY";
                    result = this.UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingEvent;
                    break;
                case 14:
                    result.Message = "DISARM STAY";
                    result = this.UpdateValuesForArming(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingEvent;
                    break;
                case 15:
                    result.Message = "KEYPAD PANIC";
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 16:
                    result.Message = "KEYPAD FIRE";
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 17:
                    result.Message = "KEYPAD EMERGENCY";
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 18:
                    result.Message = "DURESS";
                    // Both raw values are added as plain numbers with no name lookup, so this code
                    // carries two parameters.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.ArmingEvent;
                    break;
                case 19:
                    result.Message = "KEYPAD TOOMUCH RETRY";
                    // Only the first parameter is recorded; the record's last byte is not used for
                    // this code.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 20:
                    result.Message = "BATTERY LOW";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 21:
                    result.Message = "BATTERY RESTORE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 22:
                    result.Message = "AC FAIL";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 23:
                    result.Message = "AC RESTORE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 24:
                    result.Message = "AUX POWER";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 25:
                    result.Message = "AUX POWER RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 26:
                    result.Message = "COMM TEST";
                    // Only the key varies here: a first parameter of 0 gives the _Auto suffix and
                    // any other value gives _Manual. No parameters are added, so the message ends
                    // in [].
                    if (paramOne == 0)
                    {
                        result.MessageLookupKey += "_Auto";
                    }
                    else
                    {
                        result.MessageLookupKey += "_Manual";
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 27:
                    result.Message = "CONFIG CHANGED";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 28:
                    result.Message = "COMM FAIL";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 29:
                    result.Message = "COMM RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 30:
                    result.Message = "EXTERNAL MODULE FAULT";
                    // The helper adds the first parameter as the single parameter and picks the
                    // key suffix from its numeric range.
                    result = this.UpdateValuesForExternalModuleSource(result, paramOne);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 31:
                    result.Message = "EXTERNAL MODULE RESTORE";
                    result = this.UpdateValuesForExternalModuleSource(result, paramOne);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 32:
                    result.Message = "EXTERNAL MODULE TAMPER";
                    // Tamper codes use a separate helper, which also treats source 0 as its own
                    // case with the _OnboardTamper suffix.
                    result = this.UpdateValuesForExternalModuleTamperSource(result, paramOne);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 33:
                    result.Message = "EXTERNAL MODULE TAMPER RESTORE";
                    result = this.UpdateValuesForExternalModuleTamperSource(result, paramOne);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 34:
                    result.Message = "DATE TIME SET";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 35:
                    result.Message = "USER CODE CHANGE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 36:
                    result.Message = "ENTER PROGRAM MODE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 37:
                    result.Message = "EXIT PROGRAM MODE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 38:
                    result.Message = "PHONE LINE FAIL";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 39:
                    result.Message = "PHONE LINE RESTORE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 40:
                    result.Message = "PANIC 24-HOUR";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 41:
                    result.Message = "PANIC 24-HOUR RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 42:
                    result.Message = "FIRE 24-HOUR";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 43:
                    result.Message = "FIRE 24-HOUR RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 44:
                    result.Message = "FIRE UNVERIFIED";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 45:
                    result.Message = "OUTPUT FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 46:
                    result.Message = "OUTPUT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 47:
                    result.Message = "DAYLIGHT SAVING TIME +1h";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 48:
                    result.Message = "DAYLIGHT SAVING TIME -1h";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 49:
                    result.Message = "FAULT OVERRIDE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 50:
                    result.Message = "PANEL ACCESS";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 51:
                    result.Message = "SOFTWARE UPDATE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 52:
                    result.Message = "REMOTELINK SUCCESS";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 53:
                    result.Message = "CLOCK FAIL";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 54:
                    result.Message = "TAMPERZONE TAMPER";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 55:
                    result.Message = "TAMPERZONE TAMPER RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 56:
                    result.Message = "ZONE EXT FAULT";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 57:
                    result.Message = "ZONE EXT FAULT RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 58:
                    result.Message = "DELAY EXIT";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 59:
                    result.Message = "DELAY EXIT RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.ArmingEvent;
                    break;
                case 60:
                    result.Message = "BURG ALARM VERIFIED";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 61:
                    result.Message = "BURG ALARM UNVERIFIED";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 62:
                    result.Message = "IP MODULE FAULT";
                    // A first parameter of 134 or 250 adds the _MODULE1 or _MODULE2 key suffix;
                    // any other value leaves the base key.
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }

                    // For code 62 both raw values are added whether or not a suffix was chosen, so
                    // the list holds two numbers.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 63:
                    result.Message = "IP MODULE RESTORE";
                    // Same suffix rule as code 62, but no parameters are added, so the message
                    // text ends in [].
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 64:
                    result.Message = "PRINTER MISSING";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 65:
                    result.Message = "PRINTER MISSING RESTORE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 66:
                    result.Message = "PRINTER ERROR";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 67:
                    result.Message = "PRINTER ERROR RESTORE";
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 68:
                    result.Message = "PRINTER MODULE MISSING";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 69:
                    result.Message = "PRINTER MODULE MISSING RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 70:
                    result.Message = "RF RECEIVER MISSING";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 71:
                    result.Message = "RF RECEIVER MISSING RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 72:
                    result.Message = "RF RECEIVER TAMPER";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 73:
                    result.Message = "RF RECEIVER TAMPER RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 74:
                    result.Message = "RF RECEIVER FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 75:
                    result.Message = "RF RECEIVER FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 76:
                    result.Message = "RF RECEIVER JAM";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 77:
                    result.Message = "RF RECEIVER JAM RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 78:
                    result.Message = "RF RECEIVER CONFIGURATION CONFLICT";
                    // Codes 78 and 79 share this helper. It classifies the first parameter by
                    // range and looks up both an area name and a point name.
                    result = this.UpdateReceiverConfigurationConflictSource(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 79:
                    result.Message = "RF RECEIVER CONFIGURATION CONFLICT";
                    result = this.UpdateReceiverConfigurationConflictSource(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 80:
                    result.Message = "RF POINT MISSING";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 81:
                    result.Message = "RF POINT MISSING RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 82:
                    result.Message = "RF POINT BATTERY FAULT";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 83:
                    result.Message = "RF POINT BATTERY FAULT RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 84:
                    result.Message = "RF POINT FAULT";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 85:
                    result.Message = "RF POINT FAULT RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 86:
                    result.Message = "RF REPEATER MISSING";
                    // Repeater codes carry only the first parameter's raw number, with no name
                    // lookup.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 87:
                    result.Message = "RF REPEATER MISSING RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 88:
                    result.Message = "RF REPEATER BATTERY FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 89:
                    result.Message = "RF REPEATER BATTERY FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 90:
                    result.Message = "RF REPEATER TAMPER";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 91:
                    result.Message = "RF REPEATER TAMPER RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 92:
                    result.Message = "RF REPEATER AC FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 93:
                    result.Message = "RF REPEATER AC FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 94:
                    result.Message = "RF KEYFOB BATTERY FAULT";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 95:
                    result.Message = "RF KEYFOB BATTERY FAULT RESTORE";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 96:
                    result.Message = "RF KEYFOB PANIC ALARM";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 97:
                    result.Message = "RF KEYFOB SILENT ALARM";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.AlarmEvent;
                    break;
                case 98:
                    result.Message = "RF CHANGE KEYFOB";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 99:
                    result.Message = "RF POINT ENCLOSURE TAMPER";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 100:
                    result.Message = "RF POINT ENCLOSURE TAMPER RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 101:
                    result.Message = "RF POINT MISSING ALARM";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 102:
                    result.Message = "RF POINT MISSING ALARM RESTORE";
                    result = this.FormatMessageParametersForPointArea(result, paramOne, paramTwo);
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 103:
                    result.Message = "SERVICE MODE ON";
                    // Service mode codes carry both raw numbers, with no name lookup.
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 104:
                    result.Message = "SERVICE MODE OFF";
                    result.MessageParameters.Add(string.Format("{0}", paramOne));
                    result.MessageParameters.Add(string.Format("{0}", paramTwo));
                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 105:
                    result.Message = "IP MODULE CFG CHANGE";
                    // Unlike the neighbouring IP module codes, this one adds the raw value as a
                    // parameter, and only when it matches neither 134 nor 250.
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }
                    else
                    {
                        result.MessageParameters.Add(string.Format("{0}", paramOne));
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 106:
                    result.Message = "IP MODULE NETWORK TROUBLE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 107:
                    result.Message = "IP MODULE NETWORK RESTORE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 108:
                    result.Message = "PUSH FAIL";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                case 109:
                    result.Message = "PUSH RESTORE";
                    if (paramOne == 134)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE1";
                    }
                    else if (paramOne == 250)
                    {
                        result.MessageLookupKey = result.MessageLookupKey + "_MODULE2";
                    }

                    result.EventCategory = EventCategories.SystemEvent;
                    break;
                // Codes 110 and 111 match a case but set nothing. The base lookup key survives,
                // while Message and EventCategory keep whatever HistoryEvent starts with.
                case 110:
                    break;
                case 111:
                    break;
            }

            // Runs for every code. The parameters are joined with a comma and a space and wrapped
            // in brackets, so ARM AWAY with parameters Hall, 2, 5 becomes ARM AWAY[Hall, 2, 5] and
            // a code with none becomes SYSTEM RESET[].
            result.Message = result.Message + "[" + string.Join(", ", result.MessageParameters) + "]";
            return result;
        }

        #region Private Methods
        /// <summary>
        /// Adds area and point details for point-based codes. The area name is looked up by the
        /// second parameter and trimmed; the point text is looked up by the first. The parameter
        /// count is always four in the order area name, area number, point name, point number. The
        /// indexes come straight from the record, so they must be valid for the provider's
        /// collections.
        /// </summary>
        private HistoryEvent FormatMessageParametersForPointArea(HistoryEvent result, int paramOne, int paramTwo)
        {
            // Names are looked up only when a provider exists; otherwise both are empty strings,
            // while the numeric parameters are still added.
            string areaName = (_serviceProvider != null) ? _serviceProvider.ConfiguredAreaNames[paramTwo].Trim() : string.Empty;
            string pointName = (_serviceProvider != null) ? _serviceProvider.ConfiguredPointDetails[paramOne].Text : string.Empty;

            // The ?? fallback keeps null out of the list, so the join at the end of Parse gets a
            // string for every slot.
            result.MessageParameters.Add(areaName ?? string.Empty);
            result.MessageParameters.Add(string.Format("{0}", paramTwo));
            result.MessageParameters.Add(pointName ?? string.Empty);
            result.MessageParameters.Add(string.Format("{0}", paramOne));

            return result;
        }

        /// <summary>
        /// Records the tamper source and picks a key suffix by range: 0 gives _OnboardTamper, 1 to
        /// 16 gives _Keypad, 102 to 108 gives _InputModule, and anything else gives _Unknown.
        /// </summary>
        private HistoryEvent UpdateValuesForExternalModuleTamperSource(HistoryEvent historyEvent, int externalModuleTamperSourceId)
        {
            // The id is added here for every source. Each branch other than 0 adds it again, so
            // source 5 yields key ..._Keypad with parameters 5, 5, while source 0 yields the
            // single parameter 0.
            historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());

            if (externalModuleTamperSourceId == 0)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_OnboardTamper";
            }
            else if (externalModuleTamperSourceId >= 1 && externalModuleTamperSourceId <= 16)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Keypad";
                historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());
            }
            else if (externalModuleTamperSourceId >= 102 && externalModuleTamperSourceId <= 108)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_InputModule";
                historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());
            }
            else
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Unknown";
                historyEvent.MessageParameters.Add(externalModuleTamperSourceId.ToString());
            }

            return historyEvent;
        }

        /// <summary>
        /// Picks a key suffix from the arming source id, then adds area name, area number and
        /// source id as three parameters. Sources 0 and 251 to 254 have fixed suffixes. Every other
        /// value, including 1 to 250 and anything above 254, gets _User.
        /// </summary>
        private HistoryEvent UpdateValuesForArming(HistoryEvent historyEvent, int armingSourceId, int paramTwo)
        {
            switch (armingSourceId)
            {
                case 0:
                    historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Installer";
                    break;

                case 251:
                    historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_RPC";
                    break;

                case 252:
                    historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Remote";
                    break;

                case 253:
                    historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_QuickArm";
                    break;

                case 254:
                    historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_KeySwitch";
                    break;

                default:
                    historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_User";
                    break;
            }

            // The second parameter is the area index and the name is trimmed; without a provider
            // the name is empty.
            string areaName = (_serviceProvider != null) ? _serviceProvider.ConfiguredAreaNames[paramTwo].Trim() : string.Empty;
            
            historyEvent.MessageParameters.Add(areaName ?? string.Empty);
            historyEvent.MessageParameters.Add(string.Format("{0}", paramTwo));
            // The source id goes last and is added for the fixed suffixes too, so arming messages
            // always end with three values.
            historyEvent.MessageParameters.Add(string.Format("{0}", armingSourceId));

            return historyEvent;
        }

        /// <summary>
        /// Adds the module id as the only parameter and appends a suffix by range: 1 to 16 gives
        /// _Keypad, 102 to 108 gives _InputModule, 150 to 151 gives _RelayOutputModule, 134 or 250
        /// gives _IpModule, and anything else gives _Unknown. For example, source 150 on code 30
        /// gives EventMessage_00_0030_RelayOutputModule and the message EXTERNAL MODULE FAULT[150].
        /// </summary>
        private HistoryEvent UpdateValuesForExternalModuleSource(HistoryEvent historyEvent, int externalModuleSourceId)
        {
            historyEvent.MessageParameters.Add(externalModuleSourceId.ToString());

            // The ranges do not overlap, so the order of these tests does not change the result.
            if (externalModuleSourceId >= 1 && externalModuleSourceId <= 16)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Keypad";
            }
            else if (externalModuleSourceId >= 102 && externalModuleSourceId <= 108)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_InputModule";
            }
            else if (externalModuleSourceId >= 150 && externalModuleSourceId <= 151)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_RelayOutputModule";
            }
            else if (externalModuleSourceId == 134 || externalModuleSourceId == 250)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_IpModule";
            }
            else
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Unknown";
            }

            return historyEvent;
        }

        /// <summary>
        /// Classifies the source by range: 1 to 64 gives _RfZone, 65 to 72 gives _RfRepeater, 256
        /// to 506 gives _User, and anything else, including 0 and 73 to 255, gives _Unknown. It
        /// then adds four parameters just as the point-area helper does.
        /// </summary>
        private HistoryEvent UpdateReceiverConfigurationConflictSource(HistoryEvent historyEvent, int sourceId, int paramTwo)
        {
            if (sourceId >= 1 && sourceId <= 64)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_RfZone";
            }
            else if (sourceId >= 65 && sourceId <= 72)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_RfRepeater";
            }
            else if (sourceId >= 256 && sourceId <= 506)
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_User";
            }
            else
            {
                historyEvent.MessageLookupKey = historyEvent.MessageLookupKey + "_Unknown";
            }

            // The area name is taken as stored, without trimming. The point lookup uses the source
            // id whatever range it fell in, so the provider's point collection must accept that
            // value.
            string areaName = (_serviceProvider != null) ? _serviceProvider.ConfiguredAreaNames[paramTwo] : string.Empty;
            string pointName = (_serviceProvider != null) ? _serviceProvider.ConfiguredPointDetails[sourceId].Text : string.Empty;

            // The order matches the point-area helper: area name, area number, the name looked up
            // for the source, then the source id.
            historyEvent.MessageParameters.Add(areaName ?? string.Empty);
            historyEvent.MessageParameters.Add(string.Format("{0}", paramTwo));
            historyEvent.MessageParameters.Add(pointName ?? string.Empty);
            historyEvent.MessageParameters.Add(string.Format("{0}", sourceId));

            return historyEvent;
        }
        #endregion
    }
}
