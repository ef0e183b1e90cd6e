// Stand-in for a Mode2 panel's UDP port with Diffie-Hellman (UdpDiffieHellmanConnection): datagrams [sequence][0 clear | 1 encrypted][sequence][frame][CRC-16], encrypted ones under the session's cipher, answered by the panel's session handler.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ServiceModel;
using Ssi.Utility;

namespace Mode2Panel
{
    public class UdpDhListener : IDisposable
    {
        private readonly PanelState _state;
        private readonly UdpClient _udp;
        private readonly CheckSumCalculator _checkSum = new CheckSumCalculator();
        private readonly Dictionary<IPEndPoint, PanelServer.Session> _sessions = new Dictionary<IPEndPoint, PanelServer.Session>();

        public UdpDhListener(PanelState state, int port = 0)
        {
            _state = state;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            new Thread(Receive) { IsBackground = true, Name = "Mode2PanelUdp" }.Start();
        }

        public int Port { get; }

        /// <summary>While set, datagrams are read and left unanswered.</summary>
        public bool Silent { get; set; }

        public void Dispose()
        {
            _udp.Close();
        }

        private bool Valid(byte[] datagram, byte flag)
        {
            return datagram.Length >= 5 && datagram[1] == flag && _checkSum.Calculate(Utilities.ExtractBytes(datagram, 1, datagram.Length - 3))
                == (datagram[datagram.Length - 2] << 8 | datagram[datagram.Length - 1]);
        }

        private void Receive()
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] datagram;
                try { datagram = _udp.Receive(ref from); }
                catch (SocketException) { continue; }
                catch (ObjectDisposedException) { return; }
                if (Silent) continue;
                if (!_sessions.TryGetValue(from, out var session)) _sessions[from] = session = new PanelServer.Session(_state);
                var clear = Valid(datagram, 0) && datagram[0] == datagram[2];
                if (!clear)
                {
                    try { datagram = session.Cipher.Decrypt(datagram); }
                    catch (Exception) { continue; }
                    if (!Valid(datagram, 1)) continue;
                }
                var reply = session.Handle(Utilities.ExtractBytes(datagram, 3, datagram.Length - 5));
                var answer = new byte[reply.Length + 5];
                answer[0] = answer[2] = datagram[2];
                answer[1] = (byte)(clear ? 0 : 1);
                reply.CopyTo(answer, 3);
                var sum = _checkSum.Calculate(Utilities.ExtractBytes(answer, 1, answer.Length - 3));
                answer[answer.Length - 2] = (byte)(sum >> 8);
                answer[answer.Length - 1] = (byte)sum;
                if (!clear) answer = session.Cipher.Encrypt(answer);
                try { _udp.Send(answer, answer.Length, from); }
                catch (ObjectDisposedException) { return; }
                session.Replied();
                if (session.Ended) _sessions.Remove(from);
            }
        }
    }
}
