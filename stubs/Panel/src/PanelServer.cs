// Stand-in for a Mode2 intrusion panel: listens on loopback for the peer-to-peer link and answers Step4FirmwareDriver's frames from PanelState.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using EncryptionService;
using Enumerations;
using Ixdalin.FeatureBits;
using RPSM;
using Ssi.Utility;

namespace Mode2Panel
{
    /// <summary>
    /// Each connection carries messages [length hi][length lo][0 clear | 1 encrypted][body]. A clear
    /// body is a Mode2 frame; an encrypted one is [sequence][1][sequence][frame] under the session's
    /// Diffie-Hellman cipher. A reply goes back the same way. Frames are [01][len][command…] or a
    /// batch [03][len hi][len lo][count]([len][command…])*; replies [01][len][FE data | FC | FD reason]
    /// and [03][len hi][len lo][FE][count]([len][type][data])*.
    /// </summary>
    public class PanelServer : IDisposable
    {
        private const byte Data = 0xFE, Ack = 0xFC, Nak = 0xFD;
        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public PanelState State { get; }
        public int Port { get; }

        public PanelServer(PanelState state, int port = 0)
        {
            State = state;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "Mode2Panel" }.Start();
        }

        /// <summary>The panel goes away: no new links, and the open ones are cut.</summary>
        public void Dispose()
        {
            _listener.Stop();
            lock (_clients) _clients.ForEach(c => c.Close());
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (_clients) _clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            var session = new Session(State);
            try
            {
                var stream = client.GetStream();
                while (!session.Ended)
                {
                    var header = Read(stream, 2);
                    var message = Read(stream, header[0] << 8 | header[1]);
                    var encrypted = message[0] == 1;
                    var body = message.Skip(1).ToArray();
                    byte sequence = 0;
                    if (encrypted)
                    {
                        body = session.Cipher.Decrypt(body);
                        sequence = body[2];
                        body = body.Skip(3).ToArray();
                    }
                    var reply = session.Handle(body);
                    if (encrypted)
                    {
                        reply = session.Cipher.Encrypt(new byte[] { sequence, 1, sequence }.Concat(reply).ToArray());
                    }
                    var output = new byte[] { (byte)((reply.Length + 1) >> 8), (byte)(reply.Length + 1), message[0] }.Concat(reply).ToArray();
                    stream.Write(output, 0, output.Length);
                    session.Replied();
                }
            }
            catch (Exception) { }
            finally
            {
                client.Close();
                lock (_clients) _clients.Remove(client);
            }
        }

        private static byte[] Read(Stream stream, int count)
        {
            var result = new byte[count];
            for (var done = 0; done < count;)
            {
                var n = stream.Read(result, done, count - done);
                if (n <= 0) throw new EndOfStreamException();
                done += n;
            }
            return result;
        }

        /// <summary>One link: its cipher, its logged-in user and the token of its key exchange.</summary>
        internal class Session
        {
            private readonly PanelState _s;
            private readonly IxdalinDH _dh;
            private byte[] _salt;
            private bool _snapshot;
            private (string, byte[], byte[], byte, byte)? _freshToken;
            private User _user;
            private bool _linkLogin;

            public Session(PanelState state)
            {
                _s = state;
                _dh = new IxdalinDH(state.ConnectionPasscode);
                Cipher = new DiffieHellmanEncryptionService(_dh);
            }

            public DiffieHellmanEncryptionService Cipher { get; }
            public bool Ended { get; private set; }

            /// <summary>After the reply that confirmed a new key, that key and its IVs become the link's token.</summary>
            public void Replied()
            {
                if (!_snapshot) return;
                _snapshot = false;
                _dh.StoreTokenToDevice(out var key, out var tx, out var rx, out var txSeq, out var rxSeq);
                _freshToken = (key, tx, rx, txSeq, rxSeq);
            }

            public byte[] Handle(byte[] frame)
            {
                lock (_s)
                {
                    if (frame[0] == 0x01)
                    {
                        return Frame(Command(frame.Skip(2).Take(frame[1]).ToArray()));
                    }
                    var subReplies = new List<byte>();
                    int count = frame[3], offset = 4;
                    for (var i = 0; i < count; i++, offset += frame[offset] + 1)
                    {
                        var reply = Command(frame.Skip(offset + 1).Take(frame[offset]).ToArray());
                        subReplies.Add((byte)reply.Length);
                        subReplies.AddRange(reply);
                    }
                    var length = subReplies.Count + 2;
                    return new byte[] { 0x03, (byte)(length >> 8), (byte)length, Data, (byte)count }.Concat(subReplies).ToArray();
                }
            }

            private static byte[] Frame(byte[] reply) => new byte[] { 0x01, (byte)reply.Length }.Concat(reply).ToArray();
            private static byte[] Reply(params byte[] data) => new[] { Data }.Concat(data).ToArray();
            private static byte[] Reply(IEnumerable<byte> data) => new[] { Data }.Concat(data).ToArray();
            private static byte[] Refuse(byte reason) => new[] { Nak, reason };
            private static readonly byte[] Acknowledge = { Ack };

            /// <summary>Items as a bitmask, item 1 = bit 7 of byte 0; at least one byte.</summary>
            private static byte[] Mask(IEnumerable<int> items)
            {
                var list = items.ToList();
                var mask = new byte[Math.Max(1, list.Count == 0 ? 1 : (list.Max() + 7) / 8)];
                foreach (var i in list) mask[(i - 1) / 8] |= (byte)(0x80 >> ((i - 1) % 8));
                return mask;
            }

            private static List<int> Items(byte[] mask) =>
                Enumerable.Range(0, mask.Length * 8).Where(i => (mask[i / 8] & (0x80 >> (i % 8))) != 0).Select(i => i + 1).ToList();

            private static byte[] Words(IEnumerable<int> items) => items.SelectMany(i => new[] { (byte)(i >> 8), (byte)i }).ToArray();
            private static List<int> Words(byte[] b, int from) =>
                Enumerable.Range(0, (b.Length - from) / 2).Select(i => b[from + 2 * i] << 8 | b[from + 2 * i + 1]).ToList();
            private static byte[] Text(string text) => Encoding.UTF8.GetBytes(text ?? "").Concat(new byte[] { 0 }).ToArray();
            private static byte[] Version(Version v) => new[] { (byte)v.Major, (byte)v.Minor, (byte)v.Build, (byte)(v.Build >> 8) };
            private byte[] Clock() { var t = _s.Now; return new[] { (byte)t.Month, (byte)t.Day, (byte)(t.Year - 2000), (byte)t.Hour, (byte)t.Minute }; }
            private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

            private byte[] Command(byte[] b)
            {
                _s.Commands.Add(b[0]);
                switch (b[0])
                {
                    case 0x01: return Reply(new[] { _s.ProductId }.Concat(Version(new Version(1, 0, 0))).Concat(Version(_s.AutomationVersion))
                        .Concat(Version(new Version(1, 0, 0))).Concat(new[] { (byte)((_s.SupportsTokens ? 0x80 : 0) | (_s.OtherAppConnected ? 0x04 : 0)) })
                        .Concat(Clock()).Concat(Version(new Version(1, 0, 0))).Concat(FeatureBits()));
                    case 0x02:
                        _dh.Start();
                        _salt = RandomNumberGenerator.GetBytes(4);
                        return Reply(_dh.PublicKeyA.Concat(_salt));
                    case 0x03:
                        _dh.PublicKeyB = b.Skip(1).Take(128).ToArray();
                        _dh.Salt = _salt;
                        _dh.CalculatePrivateSessionKey();
                        _s.KeyExchanges++;
                        return Acknowledge;
                    case 0x04:
                        var crc = BitConverter.ToUInt16(_dh.GetCRC(b.Skip(1).Take(4).ToArray()), 0);
                        if ((b[5] << 8 | b[6]) != crc) return Refuse(1);
                        _snapshot = true;
                        return Acknowledge;
                    case 0xCE:
                        var at = 3;
                        var tokenKey = Field(b, ref at) + "/" + Field(b, ref at);
                        if (!_s.SupportsTokens || !_s.Tokens.TryGetValue(tokenKey, out var token)) return Refuse(1);
                        _dh.LoadTokenFromDeviceDB(token.key, token.txIv, token.rxIv, token.txSeq, token.rxSeq);
                        _s.ResumedSessions++;
                        return Acknowledge;
                    case 0x06:
                        _linkLogin = Encoding.ASCII.GetString(b, 2, b.Length - 2).TrimEnd((char)0) == _s.ConnectionPasscode;
                        return Reply((byte)(_linkLogin ? 1 : 0));
                    case 0x62: return Login(b);
                    case 0x05:
                        Ended = true;
                        return Acknowledge;
                }
                return _user == null ? Refuse(6) : UserCommand(b);
            }

            private static string Field(byte[] b, ref int at)
            {
                var text = Encoding.ASCII.GetString(b, at + 1, b[at]);
                at += b[at] + 1;
                return text;
            }

            /// <summary>[62][02][BCD passcode 4][len][connection password][uid][registrar][len][app][len][phone]</summary>
            private byte[] Login(byte[] b)
            {
                var pin = string.Concat(b.Skip(2).Take(4).SelectMany(x => new[] { x >> 4, x & 0x0F }).TakeWhile(n => n < 10));
                var password = Encoding.ASCII.GetString(b, 7, b[6]);
                var at = 7 + b[6] + 2;
                var tokenKey = Field(b, ref at) + "/" + Field(b, ref at);
                var user = _s.Users.FirstOrDefault(u => u.Passcode == pin);
                if (password != _s.ConnectionPasscode || user == null)
                {
                    _s.FailedLogins++;
                    return Refuse(2);
                }
                _user = user;
                _s.Logins++;
                if (_freshToken != null && _s.SupportsTokens) _s.Tokens[tokenKey] = _freshToken.Value;
                return Reply((byte)(user.Number >> 8), (byte)user.Number);
            }

            /// <summary>Every format of each command this stand-in answers, placed as IxdalinFeatureBits' catalogue says.</summary>
            private static byte[] FeatureBits()
            {
                var bits = new byte[32];
                bits[0] = 0x80 | 0x20 | 0x01; // commands and responses, batch commands, 1460-byte packets
                var answered = new HashSet<int> { 0x01, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x11, 0x12, 0x18, 0x19, 0x20, 0x23, 0x24, 0x25, 0x26,
                    0x27, 0x29, 0x2B, 0x2C, 0x2D, 0x2E, 0x30, 0x31, 0x32, 0x33, 0x35, 0x36, 0x37, 0x39, 0x3A, 0x3B, 0x3C, 0x4A, 0x4B, 0x4C,
                    0x62, 0x63, 0x65, 0x66, 0x84, 0xA8, 0xC9, 0xCC, 0xCE };
                foreach (var format in Enumeration.Enumerate<PanelCommands>().Where(c => answered.Contains((int)c.CommandCode)).SelectMany(c => c.CommandFormats))
                {
                    if (format.ByteNumber <= bits.Length) bits[format.ByteNumber - 1] = bits[format.ByteNumber - 1].SetBitOn(format.BitNumber);
                }
                return bits;
            }

            private byte[] UserCommand(byte[] b)
            {
                switch (b[0])
                {
                    case 0x20: return Reply(_s.Firmware.Concat(new[] { _s.ProductId }).Concat(_s.StatusFlags));
                    case 0x12: return Reply(Clock());
                    case 0x11:
                        _s.ClockOffset = new DateTime(2000 + b[3], b[1], b[2], b[4], b[5], 0) - DateTime.Now;
                        return Acknowledge;
                    case 0x24: return Reply(Mask(_s.Areas.Keys));
                    case 0x2B: return Reply(Mask(_s.Doors.Keys));
                    case 0x30: return Reply(Mask(_s.OutputNames.Keys));
                    case 0x35: return Reply(Mask(_s.Points.Keys));
                    case 0x07: return b.Length == 2 ? Reply((byte)(_user.PanelActions.Contains(b[1]) ? 1 : 0))
                        : Reply(b.Skip(1).SelectMany(a => new[] { a, (byte)(_user.PanelActions.Contains(a) ? 1 : 0) }));
                    case 0x09: return Rights(b, _user.Areas);
                    case 0x0C: return Rights(b, _user.Points);
                    case 0x0A: return Reply(Mask(_user.Doors(b[1])));
                    case 0x0B: return Reply((byte)(_user.OutputControl ? 1 : 0));
                    case 0x25: return Reply(Mask(_user.Areas(4)));
                    case 0x26: return AreaStatus(b);
                    case 0x27: return Arm(b[1], Items(b.Skip(2).ToArray()));
                    case 0x19:
                        foreach (var a in Words(b, 1).Where(_s.Areas.ContainsKey)) _s.Areas[a].Alarms = 0;
                        return Acknowledge;
                    case 0x18:
                        if (Words(b, 1).Any(a => !_user.Areas(10).Contains(a))) return Refuse(6);
                        foreach (var p in _s.Points.Values.Where(p => Words(b, 1).Contains(p.Area))) p.Faulted = false;
                        return Acknowledge;
                    case 0x36: return Reply(Mask(_s.Points.Where(p => p.Value.Area == (b[1] << 8 | b[2])).Select(p => p.Key)));
                    case 0x37: return Reply(Mask(_s.Points.Where(p => p.Value.Faulted).Select(p => p.Key)));
                    case 0x39: return Reply(Words(_s.Points.Where(p => p.Value.Bypassed).Select(p => p.Key)));
                    case 0x65: return Reply(Words(_s.Points.Where(p => p.Value.Isolated).Select(p => p.Key)).Concat(new byte[] { 0 }));
                    case 0x3A:
                    case 0x3B: return SetPoints(Words(b, 1), b[0] == 0x3A ? 2 : 3, p => { p.Bypassed = b[0] == 0x3A; return (byte)(b[0] == 0x3A ? 5 : 6); });
                    case 0x66: return SetPoints(Words(b, 3), b[2] == 1 ? 6 : 7, p => { p.Isolated = b[2] == 1; return 0; });
                    case 0x31: return Reply(Mask(_s.OutputsOn));
                    case 0x32:
                        var output = b.Length == 3 ? b[1] : b[1] << 8 | b[2];
                        if (!_user.OutputControl) return Refuse(6);
                        if (!_s.OutputNames.ContainsKey(output)) return Refuse(4);
                        if (b[b.Length - 1] == 1) _s.OutputsOn.Add(output); else _s.OutputsOn.Remove(output);
                        return Acknowledge;
                    case 0x2C: return Reply(b.Skip(1).SelectMany(d => new[] { d, _s.Doors.TryGetValue(d, out var door) ? door.Mode : (byte)0 }));
                    case 0x2D:
                        // 1 cycle, 2 unlock, 3 end unlock (locked), 4 secure, 5 end secure; the right is that of cycle, unlock or secure.
                        if (!_s.Doors.ContainsKey(b[1]) || !_user.Doors(new[] { 0, 1, 2, 2, 4, 4 }[Math.Min((int)b[2], 5)]).Contains(b[1])) return Refuse(6);
                        _s.Doors[b[1]].Mode = new byte[] { 0, 0, 0x40, 0x20, 0x80, 0 }[Math.Min((int)b[2], 5)];
                        return Acknowledge;
                    case 0x63:
                        var start = b[2] << 24 | b[3] << 16 | b[4] << 8 | b[5];
                        if (b[1] == 0) return Reply(new byte[] { 0 }.Concat(BigEndian(_s.History.Count)));
                        var records = _s.History.Skip(start).Take(b[1]).ToList();
                        return Reply(new[] { (byte)records.Count }.Concat(BigEndian(start)).Concat(records.SelectMany(r => r)));
                    case 0x08: return Reply(Words(_s.AlarmMemory));
                    case 0x23:
                        var after = b.Length >= 6 ? (b[2] << 8 | b[3], b[4] << 8 | b[5]) : (0, 0);
                        var items = _s.AlarmItems.Where(i => i.priority == b[1]).ToList();
                        items = items.Skip(after.Item2 == 0 ? 0 : items.FindIndex(i => (i.area, i.item) == after) + 1).Take(11).ToList();
                        return Reply(items.SelectMany(i => new[] { (byte)(i.area >> 8), (byte)i.area, i.type, (byte)(i.item >> 8), (byte)i.item }));
                    case 0x29: return Texts(b, _s.Areas.ToDictionary(a => a.Key, a => a.Value.Name), b[1] << 8 | b[2]);
                    case 0x3C: return Texts(b, _s.Points.ToDictionary(p => p.Key, p => p.Value.Name), b[1] << 8 | b[2]);
                    case 0x33: return Texts(b, _s.OutputNames, b.Length == 3 ? b[1] : b[1] << 8 | b[2]);
                    case 0x2E: return Texts(b, _s.Doors.ToDictionary(d => d.Key, d => d.Value.Name), b[1]);
                    case 0xC9:
                        var users = _s.Users.Where(u => u.Number >= (b[2] << 8 | b[3])).ToList();
                        return Reply(new[] { (byte)(users.Count >> 8), (byte)users.Count }.Concat(users.SelectMany(u => new[] { (byte)(u.Number >> 8), (byte)u.Number }.Concat(Text(u.Name)))));
                    case 0xCC: return Reply(1, (byte)(_s.Language >> 8), (byte)_s.Language);
                    case 0x84:
                        _s.Panic(_user.Number);
                        return Acknowledge;
                    case 0x4A: return Reply(new byte[] { 0, 0, 0, 0, 0, _s.ProductId, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 }.Concat(_s.Firmware).Concat(new byte[] { 0 }));
                    case 0xA8: return Reply(new[] { b[1] }.Concat(Encoding.ASCII.GetBytes(_s.ModuleUid.PadRight(22, '\0'))).Concat(new byte[22]));
                    case 0x4B: return Reply(new byte[] { 127, 0, 0, (byte)b[1] }.Concat(new byte[16]));
                    case 0x4C: return Reply(_s.ModuleState);
                }
                return Refuse(0);
            }

            /// <summary>Changes the points if the user has the right to every one, logging each with the code the change returns (0: none).</summary>
            private byte[] SetPoints(List<int> points, int action, Func<Point, byte> change)
            {
                if (points.Any(p => !_s.Points.ContainsKey(p) || !_user.Points(action).Contains(p))) return Refuse(6);
                foreach (var p in points)
                {
                    var code = change(_s.Points[p]);
                    if (code != 0) _s.AddEvent(code, p, (byte)_s.Points[p].Area);
                }
                return Acknowledge;
            }

            /// <summary>
            /// One text, NUL-ended; or, for [command 00 00 language 03], the granularity and a CRC-16
            /// (initial value 7439) over the UTF-8 of each group's names in number order.
            /// </summary>
            private byte[] Texts(byte[] b, IDictionary<int, string> names, int number)
            {
                if (b.Length == 5 && b[1] == 0 && b[2] == 0 && b[4] == 3)
                {
                    var g = _s.TextGranularity;
                    var groups = names.Count == 0 ? 0 : (names.Keys.Max() + g - 1) / g;
                    var crcs = Enumerable.Range(0, groups).Select(i => (int)new Crc16(7439).ComputeChecksum(Encoding.UTF8.GetBytes(
                        string.Concat(names.Where(n => n.Key > i * g && n.Key <= (i + 1) * g).OrderBy(n => n.Key).Select(n => n.Value)))));
                    return Reply(new[] { (byte)(g >> 8), (byte)g }.Concat(Words(crcs)));
                }
                return Reply(Text(names.TryGetValue(number, out var name) ? name : ""));
            }

            /// <summary>One action: the items' bitmask. Several: [action][length][bitmask] each.</summary>
            private static byte[] Rights(byte[] b, Func<int, List<int>> rights)
            {
                if (b.Length == 2) return Reply(Mask(rights(b[1])));
                return Reply(b.Skip(1).SelectMany(a => { var m = Mask(rights(a)); return new[] { a, (byte)m.Length }.Concat(m); }));
            }

            /// <summary>[26][01 with alarms][area words] → per area [area word][state] and the alarm word.</summary>
            private byte[] AreaStatus(byte[] b)
            {
                var alarms = (b.Length - 1) % 2 == 1 && b[1] == 1;
                return Reply(Words(b, alarms ? 2 : 1).Where(_s.Areas.ContainsKey).SelectMany(a =>
                {
                    var area = _s.Areas[a];
                    var record = new[] { (byte)(a >> 8), (byte)a, area.State };
                    return alarms ? record.Concat(new[] { (byte)(area.Alarms >> 8), (byte)area.Alarms }) : record;
                }));
            }

            /// <summary>
            /// Arm codes: 1 disarm; away 2, 6, 12 (forced 3, 7, 15); stay 1 4, 5, 10 (forced 8, 9, 13); stay 2 11 (forced 14).
            /// Unforced arming is refused (area faulted) while a point of the area is faulted and neither bypassed nor isolated.
            /// </summary>
            private byte[] Arm(byte type, List<int> areas)
            {
                var state = type == 1 ? 1 : new[] { 2, 6, 12, 3, 7, 15 }.Contains(type) ? 2 : type == 11 || type == 14 ? 4 : 3;
                var action = state == 1 ? 3 : state == 2 ? 2 : 5;
                if (areas.Any(a => !_s.Areas.ContainsKey(a) || !_user.Areas(action).Contains(a))) return Refuse(6);
                var forced = new[] { 3, 7, 15, 8, 9, 13, 14 }.Contains(type);
                if (state != 1 && !forced && _s.Points.Values.Any(p => areas.Contains(p.Area) && p.Faulted && !p.Bypassed && !p.Isolated)) return Refuse(5);
                foreach (var a in areas)
                {
                    _s.Areas[a].State = (byte)state;
                    _s.AddEvent((byte)(state == 1 ? 60 : 55 + state), _user.Number, (byte)a); // remote away 57, stay 1 58, stay 2 59, disarm 60
                }
                return Acknowledge;
            }
        }
    }
}
