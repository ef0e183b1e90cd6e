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
    /// Mode2 frames in UDP datagrams: [sequence][0 clear | 1 encrypted][sequence][frame][checksum
    /// high][checksum low], the checksum taken over everything after byte 0. SendAndReceive encrypts
    /// bytes 1 on through the encryption service (unless it is pass-through), whose IV count then
    /// takes byte 0; ClearSendAndReceive sends in clear. The reply carries the request's sequence and is
    /// awaited up to the timeout; datagrams that fail the checksum or carry another sequence are
    /// dropped.
    /// </summary>
    public class UdpDiffieHellmanConnection : IOneStepConnection, IDisposable
    {
        public UdpDiffieHellmanConnection(string ip, int port, int millisecondsTimeout, IEncryptionService encryptionService,
            ICheckSumCalculator checkSumCalculator, ISequenceNumberGenerator sequenceNumberGenerator)
        {
            PanelAddress = ip;
            PanelIdentifier = ip + ":" + port;
            TimeoutMilliseconds = millisecondsTimeout;
            _encryptionService = encryptionService;
            _checkSumCalculator = checkSumCalculator;
            _sequenceNumberGenerator = sequenceNumberGenerator;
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
        public ConnectionTypes ConnectionType { get { return ConnectionTypes.UdpDiffieHellman; } }
        public IEncryptionService EncryptionService { get { return _encryptionService; } }
        public int CommandIntervalSeconds { get { return 20; } }
        public bool IsConnected { get; private set; }

        public byte[] SendAndReceive(byte[] command)
        {
            return Exchange(command, _encryptionService.EncryptionType != EncryptionTypes.PassThru);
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
                var sequence = (byte)_sequenceNumberGenerator.NextSequenceNumber;
                var datagram = new byte[command.Length + 5];
                datagram[0] = sequence;
                var flag = (byte)(encrypted ? 1 : 0);
                datagram[1] = flag;
                datagram[2] = sequence;
                command.CopyTo(datagram, 3);
                var checkSum = _checkSumCalculator.Calculate(Utilities.ExtractBytes(datagram, 1, datagram.Length - 3));
                datagram[datagram.Length - 2] = (byte)(checkSum >> 8);
                datagram[datagram.Length - 1] = (byte)checkSum;
                if (encrypted)
                {
                    datagram = _encryptionService.Encrypt(datagram);
                }
                var deadline = Environment.TickCount64 + TimeoutMilliseconds;
                try
                {
                    _client.Send(datagram, datagram.Length);
                    while (true)
                    {
                        var left = deadline - Environment.TickCount64;
                        if (left <= 0)
                        {
                            throw new ConnectionTimeoutException("No reply from {0} within {1} ms".Fmt(PanelIdentifier, TimeoutMilliseconds));
                        }
                        _client.Client.ReceiveTimeout = (int)left;
                        IPEndPoint from = null;
                        var reply = _client.Receive(ref from);
                        if (reply.Length < 5)
                        {
                            continue;
                        }
                        if (encrypted)
                        {
                            reply = _encryptionService.Decrypt(reply);
                        }
                        var replySum = _checkSumCalculator.Calculate(Utilities.ExtractBytes(reply, 1, reply.Length - 3));
                        if (reply[1] != flag || reply[2] != sequence
                            || replySum != (reply[reply.Length - 2] << 8 | reply[reply.Length - 1]))
                        {
                            if (Logger.IsInfoEnabled) Logger.Info("Dropped datagram {0}".Fmt(Utilities.PrintableByteArray(reply)));
                            continue;
                        }
                        return Utilities.ExtractBytes(reply, 3, reply.Length - 5);
                    }
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    throw new ConnectionTimeoutException("No reply from {0}: {1}".Fmt(PanelIdentifier, ex.Message));
                }
            }
        }

        private readonly object _sync = new object();
        private readonly UdpClient _client;
        private readonly IEncryptionService _encryptionService;
        private readonly ICheckSumCalculator _checkSumCalculator;
        private readonly ISequenceNumberGenerator _sequenceNumberGenerator;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
