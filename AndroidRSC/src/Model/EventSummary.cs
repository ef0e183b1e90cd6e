/*
 * Pairs an alarm memory priority with a count; the parameterless constructor leaves both at their
 * defaults for setters to fill.
 */
using Enumerations;
using ServiceModel.Enumerations;

namespace AndroidRSC.Model
{
    public class EventSummary
    {
        public EventSummary()
        {

        }

        public EventSummary(AlarmMemoryPriorities alarmMemoryPriority, int count)
        {
            AlarmMemoryPriority = alarmMemoryPriority;
            Count = count;
        }

        public AlarmMemoryPriorities AlarmMemoryPriority { get; set; }
        public int Count { get; set; }
    }
}
