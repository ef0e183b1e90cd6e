// Stand-in for the cloud service that CbsConnection asks for a relay (REST under /rest/intrusion,
// the panel's token as bearer) and for its TLS relay to the panel, whose certificate is signed by
// an authority the stand-in makes when it starts.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace CloudRelay
{
    /// <summary>A panel the cloud knows: its token and where the relay reaches it (TLS).</summary>
    public class CloudPanel
    {
        public string Token { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool Online { get; set; } = true;
    }

    public class CloudService : IDisposable
    {
        private const string BasePath = "/rest/intrusion";
        private readonly WebApplication _app;
        private readonly X509Certificate2 _relayCertificate;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly ConcurrentBag<IDisposable> _relays = new ConcurrentBag<IDisposable>();

        public CloudService(int port = 0)
        {
            Panels = new ConcurrentDictionary<string, CloudPanel>();
            using (var caKey = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            using (var relayKey = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                var caRequest = new CertificateRequest("CN=Stand-in Cloud Authority", caKey, HashAlgorithmName.SHA256);
                caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
                using (var authority = caRequest.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-2), DateTimeOffset.UtcNow.AddYears(2)))
                {
                    AuthorityBytes = authority.Export(X509ContentType.Cert);
                    var relayRequest = new CertificateRequest("CN=localhost", relayKey, HashAlgorithmName.SHA256);
                    var names = new SubjectAlternativeNameBuilder();
                    names.AddDnsName("localhost");
                    names.AddIpAddress(IPAddress.Loopback);
                    relayRequest.CertificateExtensions.Add(names.Build());
                    relayRequest.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                    using (var relay = relayRequest.Create(authority, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), RandomNumberGenerator.GetBytes(8)))
                    using (var withKey = relay.CopyWithPrivateKey(relayKey))
                    {
                        _relayCertificate = X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pkcs12), null);
                    }
                }
            }

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            _app = builder.Build();
            _app.Urls.Add("http://127.0.0.1:" + port);
            _app.MapGet(BasePath + "/protocol_support", () => Json(new { State = "Supported" }));
            _app.MapGet(BasePath + "/v1/panels", (HttpRequest request) =>
                Json(Panels.Where(p => Authorized(request, p.Value)).Select(p => Describe(p.Key, p.Value)).ToList()));
            _app.MapGet(BasePath + "/v1/panels/{panelId}", (string panelId, HttpRequest request) =>
                Find(panelId, request, out var panel) ?? Json(Describe(panelId, panel)));
            _app.MapPost(BasePath + "/v1/panels/{panelId}/connections", (string panelId, HttpRequest request) =>
                Find(panelId, request, out var panel) ?? (panel.Online
                    ? Json(new { RelayAddress = OpenRelay(panel) })
                    : Results.StatusCode(StatusCodes.Status503ServiceUnavailable)));
            _app.StartAsync().GetAwaiter().GetResult();
            BaseUri = _app.Urls.First() + BasePath;
        }

        /// <summary>The panels by cloud id.</summary>
        public ConcurrentDictionary<string, CloudPanel> Panels { get; }

        /// <summary>The service address to give CbsConnection (its setting or override URI).</summary>
        public string BaseUri { get; }

        /// <summary>The authority (DER) that signs the relay certificate.</summary>
        public byte[] AuthorityBytes { get; }

        private static IResult Json(object value)
        {
            return Results.Text(JsonSerializer.Serialize(value), "application/json");
        }

        private static bool Authorized(HttpRequest request, CloudPanel panel)
        {
            return request.Headers.Authorization.ToString() == "Bearer " + panel.Token;
        }

        private IResult Find(string panelId, HttpRequest request, out CloudPanel panel)
        {
            if (!Panels.TryGetValue(panelId, out panel))
            {
                return Results.NotFound();
            }
            return Authorized(request, panel) ? null : Results.Unauthorized();
        }

        private static object Describe(string panelId, CloudPanel panel)
        {
            return new
            {
                PanelId = panelId, FriendlyName = panelId, AccountNumber = "", Destination = panel.Host + ":" + panel.Port,
                HasValidLicense = true, Connected = panel.Online, ExpirationDate = DateTime.UtcNow.AddYears(1).ToString("yyyy-MM-dd"),
                PanelIp = panel.Host
            };
        }

        /// <summary>
        /// Listens on a fresh loopback port for one TLS client, joins it to a TLS link to the panel
        /// and copies bytes both ways until either side closes.
        /// </summary>
        private string OpenRelay(CloudPanel panel)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _relays.Add(new Disposer(listener.Stop));
            Task.Run(async () =>
            {
                try
                {
                    using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(_stop.Token))
                    {
                        timeout.CancelAfter(TimeSpan.FromSeconds(30));
                        using (var client = await listener.AcceptTcpClientAsync(timeout.Token))
                        using (var panelLink = new TcpClient())
                        {
                            listener.Stop();
                            _relays.Add(client);
                            _relays.Add(panelLink);
                            var clientTls = new SslStream(client.GetStream());
                            await clientTls.AuthenticateAsServerAsync(_relayCertificate);
                            await panelLink.ConnectAsync(panel.Host, panel.Port);
                            var panelTls = new SslStream(panelLink.GetStream(), false, (s, c, ch, e) => true);
                            await panelTls.AuthenticateAsClientAsync(panel.Host);
                            await Task.WhenAny(Pipe(clientTls, panelTls), Pipe(panelTls, clientTls));
                        }
                    }
                }
                catch (Exception)
                {
                    // A relay that fails or times out just closes.
                }
                finally
                {
                    listener.Stop();
                }
            });
            return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private static async Task Pipe(SslStream from, SslStream to)
        {
            var buffer = new byte[4096];
            int read;
            while ((read = await from.ReadAsync(buffer)) > 0)
            {
                await to.WriteAsync(buffer.AsMemory(0, read));
                await to.FlushAsync();
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            foreach (var relay in _relays)
            {
                relay.Dispose();
            }
            _app.StopAsync().GetAwaiter().GetResult();
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        private class Disposer : IDisposable
        {
            private readonly Action _action;
            public Disposer(Action action) { _action = action; }
            public void Dispose() { _action(); }
        }
    }
}
