using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace ConnectionProvider
{
    /// <summary>
    /// Mode2 frames over TLS on TCP. A reply is read by its header: type 0x01 carries a one-byte
    /// length, types 0x03 and 0x04 a two-byte big-endian length. A read that times out, or a link
    /// that closes, ends the connection and surfaces as ConnectionTimeoutException.
    /// </summary>
    public class TcpSslConnection : IOneStepConnection, IDisposable
    {
        public TcpSslConnection(string ip, int port, int millisecondsTimeout, IEncryptionService encryptionService,
            bool platformHasFragmentationBug)
            : this(millisecondsTimeout, encryptionService, platformHasFragmentationBug)
        {
            PanelAddress = ip;
            PanelIdentifier = ip + ":" + port;
            // Panels present self-signed certificates; there is no authority to check them against.
            Open(ip, port, (sender, certificate, chain, errors) => true);
        }

        protected TcpSslConnection(int millisecondsTimeout, IEncryptionService encryptionService,
            bool platformHasFragmentationBug)
        {
            TimeoutMilliseconds = millisecondsTimeout;
            _encryptionService = encryptionService;
            // Where the platform splits writes, each frame goes out in a single write.
            _writeFrameWhole = platformHasFragmentationBug;
        }

        /// <summary>
        /// Connects and completes the TLS handshake within the timeout. Never throws: IsConnected
        /// tells the outcome.
        /// </summary>
        protected void Open(string host, int port, RemoteCertificateValidationCallback validateCertificate)
        {
            try
            {
                _client = new TcpClient();
                if (!_client.ConnectAsync(host, port).Wait(TimeoutMilliseconds))
                {
                    throw new TimeoutException("No answer from {0}:{1}".Fmt(host, port));
                }
                _stream = new SslStream(_client.GetStream(), false, validateCertificate);
                _stream.ReadTimeout = _stream.WriteTimeout = TimeoutMilliseconds;
                _stream.AuthenticateAsClient(host);
                IsConnected = true;
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("TLS connection to {0}:{1} failed".Fmt(host, port), ex);
                }
                Terminate();
            }
        }

        public void Dispose()
        {
            Terminate();
        }

        public void Terminate()
        {
            IsConnected = false;
            _stream?.Dispose();
            _client?.Dispose();
        }

        public string PanelAddress { get; protected set; }
        public string PanelIdentifier { get; protected set; }
        public int TimeoutMilliseconds { get; set; }
        public virtual ConnectionTypes ConnectionType { get { return ConnectionTypes.TcpTls; } }
        public IEncryptionService EncryptionService { get { return _encryptionService; } }
        public int CommandIntervalSeconds { get { return 20; } }
        public bool IsConnected { get; private set; }

        /// <summary>
        /// TLS is the link's protection; frames go out as they are given.
        /// </summary>
        public byte[] SendAndReceive(byte[] command)
        {
            lock (_sync)
            {
                if (!IsConnected)
                {
                    throw new ConnectionTimeoutException("Not connected to {0}".Fmt(PanelIdentifier));
                }
                try
                {
                    _stream.ReadTimeout = _stream.WriteTimeout = TimeoutMilliseconds;
                    if (_writeFrameWhole)
                    {
                        _stream.Write(command, 0, command.Length);
                    }
                    else
                    {
                        var headerLength = HeaderLength(command[0]);
                        _stream.Write(command, 0, headerLength);
                        _stream.Write(command, headerLength, command.Length - headerLength);
                    }
                    _stream.Flush();
                    return ReadFrame(_stream);
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    Terminate();
                    throw new ConnectionTimeoutException("No reply from {0}: {1}".Fmt(PanelIdentifier, ex.Message));
                }
            }
        }

        public byte[] ClearSendAndReceive(byte[] command)
        {
            return SendAndReceive(command);
        }

        private static int HeaderLength(byte frameType)
        {
            switch (frameType)
            {
                case 0x01: return 2;
                case 0x03:
                case 0x04: return 3;
                default: throw new IOException("Unknown frame type {0:X2}".Fmt(frameType));
            }
        }

        private static byte[] ReadFrame(Stream stream)
        {
            var header = new byte[3];
            stream.ReadExactly(header, 0, 1);
            var headerLength = HeaderLength(header[0]);
            stream.ReadExactly(header, 1, headerLength - 1);
            var length = headerLength == 2 ? header[1] : header[1] << 8 | header[2];
            var frame = new byte[headerLength + length];
            Array.Copy(header, frame, headerLength);
            stream.ReadExactly(frame, headerLength, length);
            return frame;
        }

        private readonly object _sync = new object();
        private readonly IEncryptionService _encryptionService;
        private readonly bool _writeFrameWhole;
        private TcpClient _client;
        private SslStream _stream;

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
