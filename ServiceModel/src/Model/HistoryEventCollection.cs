using System.Collections.Generic;

namespace ServiceModel.Model
{
    public class HistoryEventCollection
    {
        public HistoryEventCollection(List<HistoryEvent> historyEvents, bool allHistoryRetrieved)
        {
            HistoryEvents = historyEvents ?? new List<HistoryEvent>();
            AllHistoryRetrieved = allHistoryRetrieved;
        }

        public List<HistoryEvent> HistoryEvents { get; private set; }
        public bool AllHistoryRetrieved { get; private set; }
    }
}
