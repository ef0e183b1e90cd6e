// Stand-in for an Rps intrusion panel: the command line that starts RpsPanelServer on loopback UDP.
using System;
using System.Threading;
using Ssi.Utility;

namespace RpsPanel
{
    public static class Program
    {
        /// <summary>
        /// RpsPanel [--port N] [--passcode P] [--key HEX] [--product ID] [--datalock N]
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 7700, product = 219;
            string passcode = "123456", key = null;
            int? dataLock = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--passcode": passcode = args[i + 1]; break;
                    case "--key": key = args[i + 1]; break;
                    case "--product": product = int.Parse(args[i + 1]); break;
                    case "--datalock": dataLock = int.Parse(args[i + 1]); break;
                    default: Console.Error.WriteLine("usage: RpsPanel [--port N] [--passcode P] [--key HEX] [--product ID] [--datalock N]"); return 2;
                }
            }
            using (var panel = new RpsPanelServer(passcode, key == null ? null : Utilities.HexCharsToNibbles(key), port, (byte)product))
            {
                panel.State.DataLockCode = dataLock;
                Console.WriteLine("Rps panel {0} on 127.0.0.1:{1}, user passcode 1234 (index 1); Ctrl+C ends", product, panel.Port);
                var done = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.WaitOne();
            }
            return 0;
        }
    }
}
