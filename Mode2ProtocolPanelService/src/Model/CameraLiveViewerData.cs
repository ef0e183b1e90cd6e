namespace Mode2Protocol.PanelService.Model
{
    /// <summary>
    /// Contains the details required to intialize a camera feed viewer control
    /// </summary>
    public class CameraLiveViewerData
    {
        public int Id { get; set; }
        public bool UseHttps { get; set; }
        public bool UsePanelIpAddress { get; set; }
        public string CameraUri { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PanelAddress { get; set; }

        public override string ToString()
        {
            // The text includes UserName in full; Password is masked.
            return string.Format("Id: {0}, UseHttps: {1}, UsePanelIpAddress: {2}, CameraUri: {3}, Port: {4}, UserName: {5}, Password: {6}, PanelAddress: {7}", Id,UseHttps,UsePanelIpAddress,CameraUri,Port,UserName,"****",PanelAddress);
        }
    }
}
