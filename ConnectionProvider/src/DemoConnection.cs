using System;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace ConnectionProvider
{
    /// <summary>
    /// The demo panel's link: connected at once. The demo provider keeps its panel in memory, so
    /// nothing is ever sent.
    /// </summary>
    public class DemoConnection : IOneStepConnection, IDisposable
    {
        public DemoConnection(IEncryptionService encryptionService)
        {
            EncryptionService = encryptionService;
            IsConnected = true;
        }

        public void Dispose()
        {
            Terminate();
        }

        public void Terminate()
        {
            IsConnected = false;
        }

        public string PanelAddress { get { return "Demo"; } }
        public string PanelIdentifier { get { return "Demo"; } }
        public int TimeoutMilliseconds { get; set; }
        public ConnectionTypes ConnectionType { get { return ConnectionTypes.Demo; } }
        public IEncryptionService EncryptionService { get; private set; }
        public int CommandIntervalSeconds { get { return 20; } }
        public bool IsConnected { get; private set; }

        public byte[] SendAndReceive(byte[] command)
        {
            throw new InvalidOperationException("The demo panel has no link to send on");
        }

        public byte[] ClearSendAndReceive(byte[] command)
        {
            return SendAndReceive(command);
        }
    }
}
