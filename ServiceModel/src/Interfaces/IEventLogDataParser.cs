using System;
using ServiceModel.Model;

namespace ServiceModel.Interfaces
{
    /// <summary>
    /// Turns a panel event record into a history event.
    /// </summary>
    public interface IEventLogDataParser
    {
        HistoryEvent Parse(byte[] eventLogData);
        HistoryEvent Parse(DateTime timestamp, int eventCode, int paramOne, int paramTwo);
    }
}
