using Android.OS;

namespace AndroidRSC.Services
{
    /// <summary>
    /// What binding to PanelService hands the activities in this process: the service itself.
    /// </summary>
    public class PanelServiceBinder : Binder
    {
        public PanelServiceBinder(PanelService panelService)
        {
            PanelService = panelService;
        }

        public PanelService PanelService { get; }
    }
}
