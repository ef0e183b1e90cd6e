// Stand-in for the cloud service and its relay: the command line that starts it.
using System;
using System.IO;

namespace CloudRelay
{
    public static class Program
    {
        /// <summary>CloudRelay PANELID TOKEN PANELHOST:PANELPORT [PORT]</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: CloudRelay PANELID TOKEN PANELHOST:PANELPORT [PORT]");
                return 2;
            }
            var colon = args[2].LastIndexOf(':');
            using (var service = new CloudService(args.Length > 3 ? int.Parse(args[3]) : 0))
            {
                service.Panels[args[0]] = new CloudPanel
                {
                    Token = args[1], Host = args[2].Substring(0, colon), Port = int.Parse(args[2].Substring(colon + 1))
                };
                File.WriteAllBytes("cloud-authority.cer", service.AuthorityBytes);
                Console.WriteLine("Cloud service: " + service.BaseUri + " (CBS_SERVICE_URI); authority: cloud-authority.cer");
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
