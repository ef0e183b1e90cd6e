// Stand-in for a Mode2 panel's TLS port (TcpSslConnection, and the Wyless and cloud relays): Mode2 frames over TLS, under a certificate made at start, answered by the panel's session handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Mode2Panel
{
    public class TlsListener : IDisposable
    {
        private readonly PanelState _state;
        private readonly TcpListener _listener;
        private readonly X509Certificate2 _certificate;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public TlsListener(PanelState state, int port = 0)
        {
            _state = state;
            using (var key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                var request = new CertificateRequest("CN=Mode2 panel", key, HashAlgorithmName.SHA256);
                using (var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
                {
                    _certificate = X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pkcs12), null);
                }
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "Mode2PanelTls" }.Start();
        }

        public int Port { get; }

        /// <summary>While set, frames are read and left unanswered.</summary>
        public bool Silent { get; set; }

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
            var session = new PanelServer.Session(_state);
            try
            {
                using (var stream = new SslStream(client.GetStream()))
                {
                    stream.AuthenticateAsServer(_certificate);
                    while (!session.Ended)
                    {
                        var type = new byte[1];
                        stream.ReadExactly(type);
                        var length = new byte[type[0] == 0x01 ? 1 : 2];
                        stream.ReadExactly(length);
                        var frame = new byte[1 + length.Length + (length.Length == 1 ? length[0] : length[0] << 8 | length[1])];
                        frame[0] = type[0];
                        length.CopyTo(frame, 1);
                        stream.ReadExactly(frame, 1 + length.Length, frame.Length - 1 - length.Length);
                        if (Silent) continue;
                        var reply = session.Handle(frame);
                        stream.Write(reply);
                        session.Replied();
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                client.Close();
                lock (_clients) _clients.Remove(client);
            }
        }
    }

    /// <summary>The TLS and UDP ports beside the peer-to-peer one (its port + 1 and + 2), for the command line.</summary>
    public static class TransportListeners
    {
        public static IDisposable Start(PanelState state, int port)
        {
            var tls = new TlsListener(state, port + 1);
            var udp = new UdpDhListener(state, port + 2);
            Console.WriteLine("TLS on 127.0.0.1:{0}; UDP with Diffie-Hellman on 127.0.0.1:{1}.", tls.Port, udp.Port);
            return new Both(tls, udp);
        }

        private class Both : IDisposable
        {
            private readonly IDisposable _a, _b;
            public Both(IDisposable a, IDisposable b) { _a = a; _b = b; }
            public void Dispose() { _a.Dispose(); _b.Dispose(); }
        }
    }
}
