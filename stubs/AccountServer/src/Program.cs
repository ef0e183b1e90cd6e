// Stand-in for the account service and the push notification service: starts the server on a loopback port.
using System;
using System.Threading;

namespace AccountServer
{
    public static class Program
    {
        /// <summary>dotnet run --project stubs/AccountServer -- [--port N] [--user email:password]...</summary>
        public static void Main(string[] args)
        {
            var port = 9900;
            for (var i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") port = int.Parse(args[++i]);
            using (var server = new Server(port))
            {
                for (var i = 0; i + 1 < args.Length; i++)
                    if (args[i] == "--user" && args[i + 1].Contains(':'))
                    {
                        var user = args[++i].Split(':', 2);
                        server.AddUser(user[0], user[1]);
                    }
                Console.WriteLine($"ACCOUNT_SERVER_URI={server.AccountUri}");
                Console.WriteLine($"PUSH_SERVER_URI={server.PushUri}");
                Console.WriteLine("Ctrl+C stops the server.");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
