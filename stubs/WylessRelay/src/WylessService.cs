// Stand-in for the Wyless web service (DeviceCommunicationWebService, SOAP 1.1 at
// /DeviceCommunicationWebService.asmx) and its relay: a session opens a TLS link to the device's
// address and port, and each command is handed to the device as a Mode2 frame, its reply frame
// returned.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ConnectionProvider;
using EncryptionService;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using ServiceModel.Exceptions;

namespace WylessRelay
{
    public class WylessService : IDisposable
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Service = "http://tempuri.org/";
        private readonly WebApplication _app;
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();

        public WylessService(int port = 0)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            _app = builder.Build();
            _app.Urls.Add("http://127.0.0.1:" + port);
            _app.MapPost("/DeviceCommunicationWebService.asmx", async (HttpRequest request) =>
            {
                var body = XDocument.Parse(await new StreamReader(request.Body).ReadToEndAsync())
                    .Descendants(XName.Get("Body", Soap)).Single().Elements().Single();
                var input = body.Elements().Single();
                var result = Answer(body.Name.LocalName, input);
                var response = new XElement(XName.Get(body.Name.LocalName + "Response", Service), result);
                var envelope = new XElement(XName.Get("Envelope", Soap), new XElement(XName.Get("Body", Soap), response));
                return Results.Text(envelope.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
            });
            _app.StartAsync().GetAwaiter().GetResult();
            Url = _app.Urls.First() + "/DeviceCommunicationWebService.asmx";
        }

        /// <summary>The address to give WylessTcpTlsProxy (its setting WYLESS_SERVICE_URL).</summary>
        public string Url { get; }

        /// <summary>How long a device may take to answer a command.</summary>
        public int DeviceTimeoutMilliseconds { get; set; } = 10000;

        private static string Value(XElement element, string name)
        {
            return element.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
        }

        private static XElement Result(string operation, int errorCode, string errorMessage, string name = null, object value = null)
        {
            return new XElement(XName.Get(operation + "Result", Service),
                new XElement(XName.Get("ErrorCode", Service), errorCode),
                new XElement(XName.Get("ErrorMessage", Service), errorMessage),
                name == null ? null : new XElement(XName.Get(name, Service), value));
        }

        private object Answer(string operation, XElement input)
        {
            var key = Value(input, "SessionKey");
            Session session;
            switch (operation)
            {
                case "OpenSession":
                    var link = new TcpSslConnection(Value(input, "DeviceIP"), int.Parse(Value(input, "Port")),
                        DeviceTimeoutMilliseconds, new PassThruEncryptionService(), true);
                    if (!link.IsConnected)
                    {
                        return Result(operation, 3, "Device unreachable");
                    }
                    key = Guid.NewGuid().ToString();
                    _sessions[key] = new Session
                    {
                        Link = link, IdleSeconds = int.Parse(Value(input, "SessionTimeoutInSeconds") ?? "30"), LastUse = DateTime.UtcNow
                    };
                    return Result(operation, 0, "", "SessionKey", key);
                case "SendCommand":
                    if (!Live(key, out session))
                    {
                        return Result(operation, 1, "Invalid session");
                    }
                    try
                    {
                        var reply = session.Link.SendAndReceive(Convert.FromBase64String(Value(input, "Command")));
                        return Result(operation, 0, "", "CommandResponse", Convert.ToBase64String(reply));
                    }
                    catch (ConnectionTimeoutException ex)
                    {
                        Close(key);
                        return Result(operation, 2, ex.Message);
                    }
                case "CloseSession":
                    Close(key);
                    return null;
                default:
                    throw new InvalidOperationException("Unknown operation " + operation);
            }
        }

        /// <summary>A session left idle longer than its timeout is closed.</summary>
        private bool Live(string key, out Session session)
        {
            if (key == null || !_sessions.TryGetValue(key, out session))
            {
                session = null;
                return false;
            }
            if ((DateTime.UtcNow - session.LastUse).TotalSeconds > session.IdleSeconds)
            {
                Close(key);
                return false;
            }
            session.LastUse = DateTime.UtcNow;
            return true;
        }

        private void Close(string key)
        {
            if (key != null && _sessions.TryRemove(key, out var session))
            {
                session.Link.Terminate();
            }
        }

        public void Dispose()
        {
            foreach (var key in _sessions.Keys.ToList())
            {
                Close(key);
            }
            _app.StopAsync().GetAwaiter().GetResult();
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        private class Session
        {
            public TcpSslConnection Link;
            public int IdleSeconds;
            public DateTime LastUse;
        }
    }
}
