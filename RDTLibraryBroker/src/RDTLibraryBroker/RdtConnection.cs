using System;
using System.Reflection;
using libIOTCAPIs;
using libRDTAPIs;
using log4net;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace RDTLibraryBroker
{
    /// <summary>
    /// A panel reached by its UId over the peer-to-peer libraries: IOTCAPIs opens the session,
    /// one RDT channel on it carries the Mode2 frames. Each message on the channel is
    /// [length hi][length lo][0 clear | 1 encrypted][body], the length counting what follows it.
    /// A clear body is the Mode2 frame; an encrypted body is [sequence][1][sequence][frame] through
    /// the encryption service, which puts its IV count in byte 0. The reply comes back the same way,
    /// and only one command is outstanding at a time.
    /// </summary>
    public class RdtConnection : IOneStepConnection, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object InitLock = new object();
        private static bool _initialized;

        private readonly object _sync = new object();
        private readonly IEncryptionService _encryptionService;
        private int _sessionId = -1;
        private int _channelId = -1;
        private byte _sequence;

        public RdtConnection(string uId, int millisecondsTimeout, IEncryptionService encryptionService)
        {
            PanelAddress = uId;
            PanelIdentifier = uId;
            TimeoutMilliseconds = millisecondsTimeout;
            _encryptionService = encryptionService;
            lock (InitLock)
            {
                if (!_initialized)
                {
                    IOTCAPIs.IOTCInitialize2(0);
                    RDTAPIs.RDTInitialize();
                    _initialized = true;
                }
            }
            _sessionId = IOTCAPIs.IOTCConnectByUID(uId);
            if (_sessionId < 0)
            {
                if (Logger.IsErrorEnabled) Logger.Error("IOTC_Connect_ByUID {0} failed: {1}".Fmt(uId, _sessionId));
                return;
            }
            _channelId = RDTAPIs.RDTCreate(_sessionId, millisecondsTimeout, 0);
            if (_channelId < 0)
            {
                if (Logger.IsErrorEnabled) Logger.Error("RDT_Create on session {0} failed: {1}".Fmt(_sessionId, _channelId));
                IOTCAPIs.IOTCSessionClose(_sessionId);
                return;
            }
            IsConnected = true;
        }

        public string PanelAddress { get; private set; }
        public string PanelIdentifier { get; private set; }
        public ConnectionTypes ConnectionType { get { return ConnectionTypes.PeerToPeer; } }
        public int TimeoutMilliseconds { get; set; }
        public int CommandIntervalSeconds { get { return 20; } }
        public bool IsConnected { get; private set; }
        public IEncryptionService EncryptionService { get { return _encryptionService; } }

        public byte[] SendAndReceive(byte[] command)
        {
            return Exchange(command, _encryptionService.EncryptionType != EncryptionTypes.PassThru);
        }

        public byte[] ClearSendAndReceive(byte[] command)
        {
            return Exchange(command, false);
        }

        public void Terminate()
        {
            IsConnected = false;
            var channelId = _channelId;
            _channelId = -1;
            if (channelId >= 0)
            {
                // Wakes a read in progress before the session goes.
                RDTAPIs.RDTDestroy(channelId);
            }
            lock (_sync)
            {
                if (_sessionId >= 0)
                {
                    IOTCAPIs.IOTCSessionClose(_sessionId);
                    _sessionId = -1;
                }
            }
        }

        public void Dispose()
        {
            Terminate();
        }

        private byte[] Exchange(byte[] command, bool encrypted)
        {
            lock (_sync)
            {
                if (!IsConnected)
                {
                    throw new ConnectionTimeoutException("Not connected to {0}".Fmt(PanelIdentifier));
                }
                var sequence = ++_sequence;
                var body = command;
                if (encrypted)
                {
                    body = new byte[command.Length + 3];
                    body[0] = sequence;
                    body[1] = 1;
                    body[2] = sequence;
                    command.CopyTo(body, 3);
                    body = _encryptionService.Encrypt(body);
                }
                var message = new byte[body.Length + 3];
                message[0] = (byte)((body.Length + 1) >> 8);
                message[1] = (byte)(body.Length + 1);
                message[2] = (byte)(encrypted ? 1 : 0);
                body.CopyTo(message, 3);
                var written = RDTAPIs.RDTWrite(_channelId, message, message.Length);
                if (written != message.Length)
                {
                    throw Lost("RDT_Write returned {0}".Fmt(written));
                }
                var deadline = Environment.TickCount64 + TimeoutMilliseconds;
                var header = Read(2, deadline);
                var reply = Read(header[0] << 8 | header[1], deadline);
                if (reply.Length == 0 || reply[0] != message[2])
                {
                    throw Lost("Reply framing {0}".Fmt(Utilities.PrintableByteArray(reply)));
                }
                reply = Utilities.ExtractBytes(reply, 1, reply.Length - 1);
                if (!encrypted)
                {
                    return reply;
                }
                reply = _encryptionService.Decrypt(reply);
                if (reply.Length < 3 || reply[2] != sequence)
                {
                    throw Lost("Reply to sequence {0} was {1}".Fmt(sequence, Utilities.PrintableByteArray(reply)));
                }
                return Utilities.ExtractBytes(reply, 3, reply.Length - 3);
            }
        }

        private byte[] Read(int count, long deadline)
        {
            var result = new byte[count];
            var buffer = new sbyte[Math.Max(count, 1)];
            var done = 0;
            while (done < count)
            {
                var left = (int)Math.Max(0, deadline - Environment.TickCount64);
                var read = RDTAPIs.RDTRead(_channelId, ref buffer, count - done, left);
                if (read <= 0)
                {
                    throw Lost(left == 0 || read == RdtTimeout ? "No reply within {0} ms".Fmt(TimeoutMilliseconds) : "RDT_Read returned {0}".Fmt(read));
                }
                Buffer.BlockCopy(buffer, 0, result, done, read);
                done += read;
            }
            return result;
        }

        private const int RdtTimeout = -3;

        private ConnectionTimeoutException Lost(string reason)
        {
            if (Logger.IsErrorEnabled) Logger.Error("Link to {0} lost: {1}".Fmt(PanelIdentifier, reason));
            Terminate();
            return new ConnectionTimeoutException("Link to {0} lost: {1}".Fmt(PanelIdentifier, reason));
        }
    }
}
