using ServiceModel.Enumerations;

namespace ServiceModel.Interfaces
{
    /// <summary>
    /// A link to one panel.
    /// </summary>
    public interface IConnection
    {
        string PanelAddress { get; }
        string PanelIdentifier { get; }
        ConnectionTypes ConnectionType { get; }
        int TimeoutMilliseconds { get; set; }
        int CommandIntervalSeconds { get; }
        bool IsConnected { get; }
        void Terminate();
    }
}
