// Stand-in for an Rps intrusion panel: answers Rps frames on loopback UDP from RpsPanelState, passcode-encoded and, with a key, in the Rijndael package.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using EncryptionService;
using Ssi.Utility;

namespace RpsPanel
{
    /// <summary>
    /// Frame: [seq][address][length][code][data…][checksum]; length is data + 2 (low byte), the
    /// checksum the 8-bit sum of address to the last data byte; every byte after seq is XORed by
    /// the passcode encoder. Replies: ACK 0xFC (one flag byte), NAK 0xFD, short data 0xFA, long
    /// data 0xFB. A repeated request (same bytes) gets the same reply again without being run twice.
    /// </summary>
    public class RpsPanelServer : IDisposable
    {
        private const byte Ack = 0xFC, Nak = 0xFD, Simple = 0xFA, Long = 0xFB;

        private readonly UdpClient _socket;
        private readonly Thread _thread;
        private readonly SequencePasscodeEncoder _encoder;
        private readonly RijndaelPackageEncryptionService _package;
        private readonly byte[] _passcodeBytes;
        private readonly object _sync = new object();
        private byte[] _challenge;
        private bool _accepted, _loggedIn;
        private byte[] _lastRequest, _lastReply;

        public RpsPanelState State { get; private set; }
        public int Port { get; private set; }
        /// <summary>Incoming datagrams to drop unanswered, as lost frames.</summary>
        public int DropNext;
        /// <summary>While set, nothing is answered.</summary>
        public bool Silent;
        public int Received;

        public RpsPanelServer(string passcode, byte[] key = null, int port = 0, byte productId = 219)
        {
            passcode = passcode.PadLeft(6, '0');
            _encoder = new SequencePasscodeEncoder(passcode);
            _passcodeBytes = Utilities.HexCharsToNibbles(passcode);
            _package = key == null ? null : new RijndaelPackageEncryptionService(key);
            State = new RpsPanelState(productId);
            _socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)_socket.Client.LocalEndPoint).Port;
            _thread = new Thread(Serve) { IsBackground = true, Name = "RpsPanel" };
            _thread.Start();
        }

        private void Serve()
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] datagram;
                try
                {
                    datagram = _socket.Receive(ref from);
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.ConnectionReset)
                {
                    continue;
                }
                catch (Exception)
                {
                    return;
                }
                Interlocked.Increment(ref Received);
                if (Silent || Interlocked.Decrement(ref DropNext) >= 0) continue;
                Interlocked.Exchange(ref DropNext, 0);
                byte[] reply;
                try
                {
                    lock (_sync) reply = Answer(datagram);
                }
                catch (Exception)
                {
                    continue;   // not a frame this panel can read
                }
                try { if (reply != null) _socket.Send(reply, reply.Length, from); }
                catch (ObjectDisposedException) { return; }
            }
        }

        private byte[] Answer(byte[] datagram)
        {
            var request = _package == null ? datagram : _package.Decrypt(datagram);
            if (_lastRequest != null && request.SequenceEqual(_lastRequest))
                return Pack(_lastReply);
            var frame = _encoder.Decode(request);
            byte[] reply;
            if (frame.Length < 5 || Sum(frame) != frame[frame.Length - 1])
                reply = Frame(frame[0], Nak, new byte[0]);
            else
            {
                var data = frame.ExtractBytes(4, frame.Length - 5);
                byte code;
                var replyData = Run(frame[3], data, out code);
                reply = Frame(frame[0], code, replyData);
            }
            _lastRequest = request;
            _lastReply = _encoder.Encode(reply);
            return Pack(_lastReply);
        }

        private byte[] Pack(byte[] encoded)
        {
            return _package == null ? encoded : _package.Encrypt(encoded);
        }

        private static byte[] Frame(byte sequence, byte code, byte[] data)
        {
            var frame = new byte[data.Length + 5];
            frame[0] = sequence;
            frame[1] = 0x01;
            frame[2] = (byte)(data.Length + 2);
            frame[3] = code;
            data.CopyTo(frame, 4);
            frame[frame.Length - 1] = Sum(frame);
            return frame;
        }

        private static byte Sum(byte[] frame)
        {
            byte sum = 0;
            for (var i = 1; i < frame.Length - 1; i++) sum += frame[i];
            return sum;
        }

        /// <summary>
        /// Runs one command on the panel state; the result is the reply data, code its reply code.
        /// </summary>
        private byte[] Run(byte command, byte[] data, out byte code)
        {
            var s = State;
            code = Ack;
            var ack = new byte[] { 0x00 };
            var nak = new byte[0];
            if (command > 0x03 && !_loggedIn)
            {
                code = Nak;
                return nak;
            }
            switch (command)
            {
                case 0x01: // challenge
                    _challenge = new byte[4];
                    RandomNumberGenerator.Fill(_challenge);
                    _accepted = _loggedIn = false;
                    code = Simple;
                    return _challenge;
                case 0x02: // challenge XOR passcode bytes
                    _accepted = _challenge != null && data.Length == 4 && data.Select((b, i) => (byte)(b ^ _passcodeBytes[i % 3])).SequenceEqual(_challenge);
                    if (!_accepted) code = Nak;
                    return _accepted ? ack : nak;
                case 0x03: // login: passcode [+ data lock]
                    _loggedIn = _accepted && data.Length >= 3 && data.Take(3).SequenceEqual(_passcodeBytes)
                        && (s.DataLockCode == null || (data.Length == 5 && Utilities.PanelBytesToInt(data.ExtractBytes(3, 2)) == s.DataLockCode));
                    if (!_loggedIn) code = Nak;
                    return _loggedIn ? ack : nak;
                case 0x04:
                    code = Simple;
                    return Utilities.IntToByteArray(s.DataLockCode ?? 0, 2).Concat(new[] { s.PifVersion }).ToArray();
                case 0x05:
                    byte[] item;
                    code = Simple;
                    return data.Length == 2 && s.PifItems.TryGetValue(data[0] * 256 + data[1], out item) ? item : new byte[] { 0 };
                case 0x06:
                    int index;
                    code = Simple;
                    return s.UserPasscodes.TryGetValue(Encoding.ASCII.GetString(data), out index) ? new byte[] { 1, (byte)(index >> 8), (byte)index } : new byte[3];
                case 0x0F:
                    _accepted = _loggedIn = false;
                    break;
                case 0x10:
                    code = Long;
                    return s.FirmwareVersion.Concat(new[] { s.ProductId }).Concat(s.StatusFlags).Concat(new byte[6]).ToArray();
                case 0x11:
                    var now = s.Now;
                    code = Long;
                    return new[] { (byte)now.Month, (byte)now.Day, (byte)(now.Year % 100), (byte)(now.Hour % 12 == 0 ? 12 : now.Hour % 12), (byte)now.Minute, (byte)(now.Hour >= 12 ? 1 : 0) };
                case 0x12:
                    var hour = data[3] % 12 + (data[5] != 0 ? 12 : 0);
                    s.ClockOffset = new DateTime(2000 + data[2], data[0], data[1], hour, data[4], 0) - DateTime.Now;
                    break;
                case 0x13:
                    break;
                case 0x20:
                    code = Simple;
                    return Enumerable.Range(0, RpsPanelState.AreaCount).SelectMany(a => new[] { (byte)s.AreaState(a), (byte)0, (byte)0, (byte)0, (byte)0, (byte)0 }).ToArray();
                case 0x21:
                case 0x22:
                case 0x23:
                    foreach (var area in data.ToIntList().Where(a => a <= RpsPanelState.AreaCount))
                    {
                        if (command == 0x21) { s.AreaStates[area - 1] = 5; s.ArmedAt[area - 1] = DateTime.Now; }
                        if (command == 0x22) s.AreaStates[area - 1] = 1;
                    }
                    if (command == 0x23) s.Outputs[252] = false;          // the bell, output 253
                    break;
                case 0x30:
                    code = Long;
                    return Block(data, p => new byte[] { 1, (byte)s.Points[p].Area, s.Points[p].IndexCode }
                        .Concat(Encoding.ASCII.GetBytes(s.Points[p].Text.PadRight(12).Substring(0, 12))).Concat(new byte[5]).ToArray());
                case 0x31:
                    code = Long;
                    return Block(data, p => new[] { (byte)s.Points[p].Area, s.Points[p].IndexCode, (byte)(s.Points[p].Faulted ? 1 : 0),
                        (byte)((s.Points[p].Faulted ? 0x01 : 0) | 0x10 | (s.Points[p].Bypassed ? 2 << 5 : 0)) });
                case 0x32:
                    var areas = data.ToIntList();
                    code = Simple;
                    return Enumerable.Range(0, RpsPanelState.PointCount).Where(p => s.Points[p].Faulted && areas.Contains(s.Points[p].Area + 1))
                        .Select(p => (byte)p).Concat(new byte[] { 0 }).ToArray();
                case 0x33:
                    code = Long;
                    return Enumerable.Range(data[0] * 10, 10).SelectMany(u => Encoding.ASCII.GetBytes((u < RpsPanelState.UserCount ? s.UserNames[u] : "").PadRight(10).Substring(0, 10))).ToArray();
                case 0x40:
                    code = Long;
                    var bitmap = new byte[32];
                    for (var o = 0; o < RpsPanelState.OutputCount; o++)
                        if (s.Outputs[o]) bitmap[o / 8] |= (byte)(1 << (o % 8));
                    return bitmap;
                case 0x41:
                    if (data.Length != 2 || data[0] == 0) { code = Nak; return nak; }
                    s.Outputs[data[0] - 1] = data[1] != 0;
                    break;
                case 0x50:
                    code = Simple;
                    return s.Doors.SelectMany(d => new[] { d, (byte)0 }).ToArray();
                case 0x51:
                    if (data.Length != 2 || data[0] < 1 || data[0] > RpsPanelState.DoorCount || data[1] < 1 || data[1] > 5) { code = Nak; return nak; }
                    var door = data[0] - 1;
                    var keep = (byte)(s.Doors[door] & 0x0F);
                    s.Doors[door] = data[1] == 2 ? (byte)(keep | 0x20) : data[1] == 4 ? (byte)(keep | 0x10)
                        : data[1] == 5 ? (byte)(s.Doors[door] & ~0x10) : keep;
                    break;
                case 0x60:
                    s.BuzzedKeypads = data;
                    break;
                case 0x61:
                    s.KeypadText = Encoding.ASCII.GetString(data, 1 + data[0], data.Length - 1 - data[0]);
                    break;
                default:
                    code = Nak;
                    return nak;
            }
            return ack;
        }

        private static byte[] Block(byte[] data, Func<int, byte[]> item)
        {
            return Enumerable.Range(data[0] * 8, 8).SelectMany(p => item(p % RpsPanelState.PointCount)).ToArray();
        }

        public void Dispose()
        {
            _socket.Dispose();
            _thread.Join();
        }
    }
}
