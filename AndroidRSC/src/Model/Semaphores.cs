/*
 * Process-wide static flags marking two startup stages complete; both start false.
 */
namespace AndroidRSC.Model
{
    public class Semaphores
    {
        public static bool AccountLoginStartupComplete { get; set; }
        public static bool PanelConnectionStartupComplete { get; set; }
    }
}
