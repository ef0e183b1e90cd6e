using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace ConnectionProvider.WylessProxy
{
    /// <summary>
    /// SOAP 1.1 (document/literal) client of the relay's DeviceCommunicationWebService: each call
    /// posts its input to Url and returns the service's answer, within Timeout milliseconds.
    /// </summary>
    public class DeviceCommunicationWebService : IDisposable
    {
        public const string Namespace = "http://tempuri.org/";

        public string Url { get; set; }
        public int Timeout { get; set; } = 100000;

        public OpenSessionResponse OpenSession(OpenSessionInput input)
        {
            return Channel().OpenSession(input);
        }

        public SendCommandResponse SendCommand(SendCommandInput input)
        {
            return Channel().SendCommand(input);
        }

        public void CloseSession(CloseSessionInput input)
        {
            Channel().CloseSession(input);
        }

        public void Dispose()
        {
            (_factory as IDisposable)?.Dispose();
        }

        private IDeviceCommunicationWebServiceSoap Channel()
        {
            if (_factory == null)
            {
                var binding = new BasicHttpBinding(Url.StartsWith("https:", StringComparison.OrdinalIgnoreCase)
                    ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
                {
                    MaxReceivedMessageSize = 1 << 20
                };
                _factory = new ChannelFactory<IDeviceCommunicationWebServiceSoap>(binding, new EndpointAddress(Url));
            }
            // A call that failed (a timeout, say) faults its channel; the next call gets a new one.
            if (_channel == null || ((ICommunicationObject)_channel).State == CommunicationState.Faulted)
            {
                (_channel as ICommunicationObject)?.Abort();
                _channel = _factory.CreateChannel();
            }
            ((IContextChannel)_channel).OperationTimeout = TimeSpan.FromMilliseconds(Timeout);
            return _channel;
        }

        private ChannelFactory<IDeviceCommunicationWebServiceSoap> _factory;
        private IDeviceCommunicationWebServiceSoap _channel;
    }

    [ServiceContract(Namespace = DeviceCommunicationWebService.Namespace)]
    [XmlSerializerFormat]
    public interface IDeviceCommunicationWebServiceSoap
    {
        [OperationContract(Action = DeviceCommunicationWebService.Namespace + "OpenSession", ReplyAction = "*")]
        [return: MessageParameter(Name = "OpenSessionResult")]
        OpenSessionResponse OpenSession(OpenSessionInput input);

        [OperationContract(Action = DeviceCommunicationWebService.Namespace + "SendCommand", ReplyAction = "*")]
        [return: MessageParameter(Name = "SendCommandResult")]
        SendCommandResponse SendCommand(SendCommandInput input);

        [OperationContract(Action = DeviceCommunicationWebService.Namespace + "CloseSession", ReplyAction = "*")]
        void CloseSession(CloseSessionInput input);
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public class Credentials
    {
        public string Login { get; set; }
        public string PartnerId { get; set; }
        public string Password { get; set; }
        public string SessionKey { get; set; }
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public enum Protocol
    {
        TCP
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public class OpenSessionInput
    {
        public Credentials Credentials { get; set; }
        public string DeviceIP { get; set; }
        public int Port { get; set; }
        public Protocol Protocol { get; set; }
        public bool RequireTLS { get; set; }
        public int SessionTimeoutInSeconds { get; set; }
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public class OpenSessionResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string SessionKey { get; set; }
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public class SendCommandInput
    {
        public Credentials Credentials { get; set; }
        public byte[] Command { get; set; }
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public class SendCommandResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public byte[] CommandResponse { get; set; }
    }

    [XmlType(Namespace = DeviceCommunicationWebService.Namespace)]
    public class CloseSessionInput
    {
        public Credentials Credentials { get; set; }
    }
}
