using System.Reflection;
using log4net;
using RpsProtocol.PanelService.Interfaces;
using RpsProtocol.PanelService.Operations;
using RpsProtocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility;

namespace RpsProtocol.PanelService.FirmwareDrivers
{
    /// <summary>
    /// Frame: [seq][address][length][code][data…][checksum]. Length counts code, data and checksum
    /// (data + 2, kept to its low byte for longer replies); the checksum is the 8-bit sum of address
    /// to the last data byte. The passcode encoder leaves the sequence byte clear and encodes the rest.
    /// </summary>
    public class RpsFirmwareDriver : IFirmwareDriver
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const byte Address = 0x01;

        private readonly IConnection _connection;
        private readonly IEncodingService _encodingService;
        private readonly ISequenceNumberGenerator _sequenceNumberGenerator;
        private readonly ISessionLog _sessionLog;

        public RpsFirmwareDriver(IConnection connection, IEncodingService encodingService, ISequenceNumberGenerator sequenceNumberGenerator, ISessionLog sessionLog)
        {
            _connection = connection;
            _encodingService = encodingService;
            _sequenceNumberGenerator = sequenceNumberGenerator;
            _sessionLog = sessionLog;
        }

        public int UsersPerBlock { get { return 10; } }

        public byte[] BuildCommand(string description, byte commandCode, byte[] data)
        {
            var frame = new byte[data.Length + 5];
            frame[0] = (byte)_sequenceNumberGenerator.NextSequenceNumber;
            frame[1] = Address;
            frame[2] = (byte)(data.Length + 2);
            frame[3] = commandCode;
            data.CopyTo(frame, 4);
            frame[frame.Length - 1] = Checksum(frame);
            var encoded = _encodingService.Encode(frame);
            _sessionLog.LogSend(frame, OperationHelper.FormatPanelCommand(description, frame[0], frame, encoded));
            return encoded;
        }

        public IPanelReplyDetails ExtractPanelReply(byte[] encodedReply)
        {
            var reply = _encodingService.Decode(encodedReply);
            _sessionLog.LogReply(reply, OperationHelper.FormatPanelCommand(reply[0], reply));
            var isValid = reply.Length >= 5 && reply[0] == _sequenceNumberGenerator.LastUsedSequenceNumber && Checksum(reply) == reply[reply.Length - 1];
            if (!isValid && Logger.IsInfoEnabled)
                Logger.InfoFormat("Reply failed the sequence or checksum check: {0}", Utilities.PrintableByteArray(reply));
            return new PanelReplyDetails(reply[0], isValid, reply.ExtractBytes(1, reply.Length - 2));
        }

        /// <summary>
        /// The data lock code is a big-endian word.
        /// </summary>
        public int DecodeDatalock(byte[] datalockBytes)
        {
            return Utilities.PanelBytesToInt(datalockBytes);
        }

        public IOperation GetConnectOperation(ConnectionTypes connectionType, string rpsPasscode, byte userType)
        {
            return new ConnectOperation(_connection, this, _sessionLog, rpsPasscode, userType);
        }

        public IOperation GetLoginOperation(string rpsPasscode)
        {
            return new LoginOperation(_connection, this, _sessionLog, rpsPasscode, null);
        }

        public IOperation GetLoginOperation(string rpsPasscode, int dataLockCode)
        {
            return new LoginOperation(_connection, this, _sessionLog, rpsPasscode, dataLockCode);
        }

        private static byte Checksum(byte[] frame)
        {
            byte sum = 0;
            for (var i = 1; i < frame.Length - 1; i++)
                sum += frame[i];
            return sum;
        }
    }
}
