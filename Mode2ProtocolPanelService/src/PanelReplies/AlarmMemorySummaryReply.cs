/*
 * Converts a list of per-priority alarm counts from the panel into a dictionary keyed by alarm
 * memory priority.
 */
using System.Collections.Generic;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;


namespace Mode2Protocol.PanelService.PanelReplies
{
    public class AlarmMemorySummaryReply : IPanelReply
    {
        public Dictionary<ServiceModel.Enumerations.AlarmMemoryPriorities, int> AlarmMemoryPriorityDictionary
        {
            get { return _alarmMemoryPriorityDictionary; }
        }

        private readonly Dictionary<ServiceModel.Enumerations.AlarmMemoryPriorities, int> _alarmMemoryPriorityDictionary = new Dictionary<ServiceModel.Enumerations.AlarmMemoryPriorities, int>();

        public AlarmMemorySummaryReply(IList<int> alarmEvents)
        {
            // Position i maps to priority value i+1, so alarmEvents needs at least 11 entries.
            // Element 0 becomes priority 1 and element 10 becomes priority 11. Extra entries are
            // ignored, and a shorter list throws when indexed.
            for (var index = 10; index >= 0; index--)
            {
                AlarmMemoryPriorityDictionary.Add((ServiceModel.Enumerations.AlarmMemoryPriorities) (index + 1), alarmEvents[index]);
            }
        }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.AlarmEventMemorySummary; }
        }
    }
}
