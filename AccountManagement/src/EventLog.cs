/*
 * SQLite row for one device history event, with its message parameters kept as a JSON string
 * column.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace AccountManagement
{
    public class EventLog
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int DeviceId { get; set; }

        public int EventNumber { get; set; }

        public DateTime Timestamp { get; set; }

        public string MessageLookupKey { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Not stored. Each get deserializes MessageParametersJson into a new list, so changes to
        /// that list are lost unless it is assigned back through the setter.
        /// </summary>
        [Ignore]
        public List<string> MessageParameters
        {
            get { return JsonConvert.DeserializeObject<List<string>>(MessageParametersJson); }
            set { MessageParametersJson = JsonConvert.SerializeObject(value); }
        }

        public string MessageParametersJson { get; set; }

        public override string ToString()
        {
            // Reads MessageParameters, so the JSON is deserialized on every call.
            return
                $"Id: {Id}, EventNumber: {EventNumber}, Timestamp: {Timestamp}, MessageLookupKey: {MessageLookupKey}, Message: {Message}, MessageParameters: {string.Join(", ", MessageParameters)}";
        }
    }
}
