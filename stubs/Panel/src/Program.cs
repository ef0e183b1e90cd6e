// Stand-in for a Mode2 intrusion panel: the command line that starts PanelServer on loopback with the sample panel.
using System;
using System.Threading;

namespace Mode2Panel
{
    public static class Program
    {
        /// <summary>
        /// Mode2Panel [--port N] [--passcode P] [--product ID]. The app reaches it when its UId is mapped
        /// to 127.0.0.1:N in the setting P2P_STANDIN_PANELS.
        /// </summary>
        public static int Main(string[] args)
        {
            var state = PanelState.Sample();
            var port = 7800;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--passcode": state.ConnectionPasscode = args[i + 1]; break;
                    case "--product": state.ProductId = byte.Parse(args[i + 1]); break;
                    default: Console.Error.WriteLine("usage: Mode2Panel [--port N] [--passcode P] [--product ID]"); return 2;
                }
            }
            using (var panel = new PanelServer(state, port))
            using (TransportListeners.Start(state, panel.Port))
            {
                Console.WriteLine("Mode2 panel on 127.0.0.1:{0}; users {1}. Ctrl+C ends it.", panel.Port,
                    string.Join(", ", state.Users.ConvertAll(u => u.Name + " " + u.Passcode)));
                var done = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.WaitOne();
            }
            return 0;
        }
    }
}
