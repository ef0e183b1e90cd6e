using System;
using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class HistoryEvent
    {
        public HistoryEvent()
        {
            MessageParameters = new List<string>();
        }

        public int EventNumber { get; set; }
        public DateTime Timestamp { get; set; }
        public EventCategories EventCategory { get; set; }
        public string Message { get; set; }
        public string MessageLookupKey { get; set; }
        public List<string> MessageParameters { get; set; }
    }
}
