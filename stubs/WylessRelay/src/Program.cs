// Stand-in for the Wyless web service and its relay: the command line that starts it.
using System;

namespace WylessRelay
{
    public static class Program
    {
        /// <summary>WylessRelay [PORT]</summary>
        public static int Main(string[] args)
        {
            using (var service = new WylessService(args.Length > 0 ? int.Parse(args[0]) : 0))
            {
                Console.WriteLine("Wyless service: " + service.Url + " (WYLESS_SERVICE_URL)");
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
