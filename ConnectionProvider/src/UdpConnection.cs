using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace ConnectionProvider
{
    /// <summary>
    /// Rps frames in UDP datagrams, one request and one reply. SendAndReceive packs the frame
    /// through the encryption service (the Rijndael package, or pass-through); ClearSendAndReceive
    /// sends it as it is. The frame is already passcode-encoded by the Rps firmware driver, so the
    /// encoder given here is not applied a second time. The request is sent again at a third of
    /// the timeout when no reply has come; a reply must carry the request's sequence byte (byte 0,
    /// clear under the passcode encoding), other datagrams are dropped.
    /// </summary>
    public class UdpConnection : IOneStepConnection, IDisposable
    {
        private const int SendCount = 3;

        public UdpConnection(string ip, int port, int millisecondsTimeout, IEncryptionService encryptionService, IEncodingService encodingService)
        {
            PanelAddress = ip;
            PanelIdentifier = ip + ":" + port;
            TimeoutMilliseconds = millisecondsTimeout;
            _encryptionService = encryptionService;
            try
            {
                _client = new UdpClient();
                _client.Connect(ip, port);
                IsConnected = true;
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("UDP link to {0} failed".Fmt(PanelIdentifier), ex);
                }
            }
        }

        public void Dispose()
        {
            Terminate();
        }

        public void Terminate()
        {
            IsConnected = false;
            _client?.Dispose();
        }

        public string PanelAddress { get; private set; }
        public string PanelIdentifier { get; private set; }
        public int TimeoutMilliseconds { get; set; }
        public ConnectionTypes ConnectionType { get { return ConnectionTypes.Udp; } }
        public IEncryptionService EncryptionService { get { return _encryptionService; } }
        public int CommandIntervalSeconds { get { return 20; } }
        public bool IsConnected { get; private set; }

        public byte[] SendAndReceive(byte[] command)
        {
            return Exchange(command, true);
        }

        public byte[] ClearSendAndReceive(byte[] command)
        {
            return Exchange(command, false);
        }

        private byte[] Exchange(byte[] command, bool encrypted)
        {
            lock (_sync)
            {
                if (!IsConnected)
                {
                    throw new ConnectionTimeoutException("Not connected to {0}".Fmt(PanelIdentifier));
                }
                var datagram = encrypted ? _encryptionService.Encrypt(command) : command;
                var deadline = Environment.TickCount64 + TimeoutMilliseconds;
                try
                {
                    for (var send = 1; send <= SendCount; send++)
                    {
                        _client.Send(datagram, datagram.Length);
                        var resendAt = deadline - TimeoutMilliseconds * (SendCount - send) / SendCount;
                        while (Environment.TickCount64 < resendAt)
                        {
                            _client.Client.ReceiveTimeout = (int)Math.Max(1, resendAt - Environment.TickCount64);
                            byte[] reply;
                            try
                            {
                                IPEndPoint from = null;
                                reply = _client.Receive(ref from);
                            }
                            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                break;
                            }
                            if (encrypted)
                            {
                                reply = _encryptionService.Decrypt(reply);
                            }
                            if (reply.Length > 0 && reply[0] == command[0])
                            {
                                return reply;
                            }
                            if (Logger.IsInfoEnabled) Logger.Info("Dropped datagram {0}".Fmt(Utilities.PrintableByteArray(reply)));
                        }
                        if (Logger.IsInfoEnabled) Logger.Info("No reply from {0}, send {1} of {2}".Fmt(PanelIdentifier, send, SendCount));
                    }
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    throw new ConnectionTimeoutException("No reply from {0}: {1}".Fmt(PanelIdentifier, ex.Message));
                }
                throw new ConnectionTimeoutException("No reply from {0} within {1} ms".Fmt(PanelIdentifier, TimeoutMilliseconds));
            }
        }

        private readonly object _sync = new object();
        private readonly UdpClient _client;
        private readonly IEncryptionService _encryptionService;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
