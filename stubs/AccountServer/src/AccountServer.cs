// Stand-in for the account service and the push notification service that AccountManagement's RestService and PushRestService talk to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace AccountServer
{
    /// <summary>
    /// One loopback HTTP/1.1 server with in-memory state. Account routes (JSON bodies, GET/DELETE
    /// fields in the query, answers {code, message[, token][, result]}, code 1 = success):
    /// POST user/login, user/logout, user/register, user/resetpassword, user/changepassword;
    /// GET device/list; POST device/add; PUT device/update; DELETE device/remove.
    /// Everything but login, register and resetpassword needs "Authorization: JWT token".
    /// Push routes: GET tpns?cmd=client|device|mapping|rm_mapping|mapsync|event&amp;...
    /// </summary>
    public class Server : IDisposable
    {
        public class Account
        {
            public string Password;
            public readonly List<(string UId, string Nickname)> Devices = new List<(string, string)>();
        }

        public class Mapping
        {
            public string EventTypes, Sound, Format;
            public int Interval;
        }

        private readonly object _lock = new object();
        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly Dictionary<string, (string Email, DateTime Expiry)> _tokens = new Dictionary<string, (string, DateTime)>();

        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        public readonly List<(string Email, string PortalUri)> ResetMails = new List<(string, string)>();
        public readonly Dictionary<string, Dictionary<string, string>> PushClients = new Dictionary<string, Dictionary<string, string>>();
        public readonly Dictionary<string, Dictionary<string, Mapping>> Mappings = new Dictionary<string, Dictionary<string, Mapping>>();
        public readonly List<string> PushCommands = new List<string>();

        /// <summary>How long a login token is accepted.</summary>
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromMinutes(5);

        public Server(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public int Port { get; }
        public string AccountUri => $"http://127.0.0.1:{Port}/";
        public string PushUri => $"http://127.0.0.1:{Port}/tpns";

        public void AddUser(string email, string password)
        {
            lock (_lock) Accounts[email] = new Account { Password = password };
        }

        public T Read<T>(Func<Server, T> read)
        {
            lock (_lock) return read(this);
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients) foreach (var c in _clients) c.Close();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                lock (_clients) _clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var input = new BufferedStream(stream);
                    while (true)
                    {
                        var requestLine = ReadLine(input);
                        if (string.IsNullOrEmpty(requestLine)) return;
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string line;
                        while (!string.IsNullOrEmpty(line = ReadLine(input)))
                        {
                            var colon = line.IndexOf(':');
                            if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                        var body = "";
                        if (headers.TryGetValue("Content-Length", out var length) && int.Parse(length) > 0)
                        {
                            var buffer = new byte[int.Parse(length)];
                            input.ReadExactly(buffer);
                            body = Encoding.UTF8.GetString(buffer);
                        }
                        var parts = requestLine.Split(' ');
                        headers.TryGetValue("Authorization", out var authorization);
                        int status;
                        JsonObject answer;
                        lock (_lock) answer = Handle(parts[0], parts[1], body, authorization, out status);
                        var bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                        var head = $"HTTP/1.1 {status} {(HttpStatusCode)status}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\n\r\n";
                        stream.Write(Encoding.ASCII.GetBytes(head));
                        stream.Write(bytes);
                    }
                }
                catch (Exception) { }
                finally { lock (_clients) _clients.Remove(client); }
            }
        }

        private static string ReadLine(Stream input)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = input.ReadByte()) >= 0 && b != '\n') bytes.Add((byte)b);
            if (b < 0 && bytes.Count == 0) return null;
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        private static JsonObject Answer(int code, string message)
        {
            return new JsonObject { ["code"] = code, ["message"] = message };
        }

        private JsonObject Handle(string method, string target, string body, string authorization, out int status)
        {
            status = 200;
            var query = target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : "";
            var path = target.Split('?')[0].Trim('/');
            var fields = new Dictionary<string, string>();
            foreach (var p in query.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
                fields[Uri.UnescapeDataString(p[0])] = p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "";
            if (body.Length > 0 && JsonNode.Parse(body) is JsonObject json)
                foreach (var f in json) fields[f.Key] = f.Value?.ToString();
            string Field(string name) => fields.TryGetValue(name, out var v) && !string.IsNullOrEmpty(v) ? v : null;

            if (path == "tpns") return Push(Field, out status);

            switch (method + " " + path)
            {
                case "POST user/login":
                    if (Field("email") == null || !Accounts.TryGetValue(Field("email"), out var login) || login.Password != Field("password"))
                    {
                        status = 400;
                        return Answer(400, "Unable to log in with provided credentials.");
                    }
                    var token = Guid.NewGuid().ToString("N");
                    _tokens[token] = (Field("email"), DateTime.UtcNow + TokenLifetime);
                    var ok = Answer(1, "OK");
                    ok["token"] = token;
                    return ok;
                case "POST user/register":
                    if (Field("email") == null || Field("password") == null) return Answer(-6, "Value type error");
                    if (Accounts.ContainsKey(Field("email"))) return Answer(-4, "Already registered");
                    Accounts[Field("email")] = new Account { Password = Field("password") };
                    return Answer(1, "OK");
                case "POST user/resetpassword":
                    if (Field("email") == null || !Accounts.ContainsKey(Field("email"))) return Answer(-1, "Invalid user");
                    ResetMails.Add((Field("email"), Field("portalUri")));
                    return Answer(1, "OK");
            }

            if (authorization == null || !authorization.StartsWith("JWT ") || !_tokens.TryGetValue(authorization.Substring(4), out var session) || session.Expiry < DateTime.UtcNow)
            {
                status = 401;
                return Answer(401, "Authentication credentials were not provided or have expired.");
            }
            var account = Accounts[session.Email];
            var uid = Field("uid");
            var index = account.Devices.FindIndex(d => d.UId == uid);
            switch (method + " " + path)
            {
                case "POST user/logout":
                    _tokens.Remove(authorization.Substring(4));
                    return Answer(1, "OK");
                case "POST user/changepassword":
                    if (account.Password != Field("currentPassword")) { status = 401; return Answer(401, "Wrong password"); }
                    if (Field("newPassword") == null) return Answer(-3, "Invalid password format");
                    account.Password = Field("newPassword");
                    return Answer(1, "OK");
                case "GET device/list":
                    var list = Answer(1, "OK");
                    list["result"] = new JsonArray(account.Devices.Select(d => (JsonNode)new JsonObject { ["uid"] = d.UId, ["nickname"] = d.Nickname }).ToArray());
                    return list;
                case "POST device/add":
                    if (uid == null || uid.Length < 22) return Answer(-2, "Invalid device id");
                    if (Accounts.Values.Any(a => a.Devices.Any(d => d.UId == uid))) return Answer(-3, "Device id exists");
                    account.Devices.Add((uid, Field("nickname")));
                    return Answer(1, "OK");
                case "PUT device/update":
                    if (index < 0) return Answer(-1, "Device not found");
                    account.Devices[index] = (uid, Field("nickname"));
                    return Answer(1, "OK");
                case "DELETE device/remove":
                    if (index < 0) return Answer(-1, "Device not found");
                    account.Devices.RemoveAt(index);
                    return Answer(1, "OK");
            }
            status = 404;
            return Answer(404, "Not found");
        }

        private JsonObject Push(Func<string, string> field, out int status)
        {
            status = 200;
            var cmd = field("cmd");
            var udid = field("udid");
            PushCommands.Add($"{cmd} {field("uid")}".Trim());
            if (cmd == "client")
            {
                if (udid == null || field("appid") == null || field("os") == null || field("token") == null) return Answer(406, "Parameter error");
                PushClients[udid] = new Dictionary<string, string> { ["appid"] = field("appid"), ["os"] = field("os"), ["lang"] = field("lang"), ["token"] = field("token") };
                return Answer(1, "OK");
            }
            if (cmd == "device")
            {
                if (field("uid") == null) return Answer(406, "Parameter error");
                return Answer(1, "OK");
            }
            if (cmd == "event") return Answer(1, "OK");
            if (cmd != "mapping" && cmd != "rm_mapping" && cmd != "mapsync") return Answer(400, "Request error");
            if (udid == null || !PushClients.TryGetValue(udid, out var c) || c["appid"] != field("appid")) return Answer(401, "Unauthorized");
            if (!Mappings.TryGetValue(udid, out var map)) Mappings[udid] = map = new Dictionary<string, Mapping>();
            if (cmd == "mapsync")
            {
                var keep = (field("map") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                foreach (var uid in map.Keys.Except(keep).ToList()) map.Remove(uid);
                foreach (var uid in keep.Where(u => !map.ContainsKey(u))) map[uid] = new Mapping();
                return Answer(1, "OK");
            }
            if (field("uid") == null) return Answer(406, "Parameter error");
            if (cmd == "rm_mapping")
            {
                map.Remove(field("uid"));
                return Answer(1, "OK");
            }
            int.TryParse(field("interval"), out var interval);
            map[field("uid")] = new Mapping { EventTypes = field("eventtype"), Sound = field("sound"), Format = field("format"), Interval = interval };
            return Answer(1, "OK");
        }
    }
}
