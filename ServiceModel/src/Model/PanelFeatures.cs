namespace ServiceModel.Model
{
    /// <summary>
    /// What the connected panel supports, from its protocol version and feature bits.
    /// </summary>
    public class PanelFeatures
    {
        public bool ShowAlarms { get; set; }
        public bool SilenceAlarms { get; set; }
        public bool AlarmEvents { get; set; }
        public bool IntrusionCloud { get; set; }
        public bool BatchCommands { get; set; }
        public bool ResetSensors { get; set; }
        public bool IsolateZones { get; set; }
        public bool RemoteUserEnabledByPanel { get; set; }
        public bool AreaTextCRCs { get; set; }
        public bool DoorTextCRCs { get; set; }
        public bool OutputTextCRCs { get; set; }
        public bool PointTextCRCs { get; set; }
        public bool SupportsUserLanguage { get; set; }
        public bool SupportsConfiguredUserNames { get; set; }
        public bool SupportsOutputText { get; set; }
        public bool SupportsDoorText { get; set; }
        public bool SupportsIpAddressQuery { get; set; }
        public int? UserIndex { get; set; }
    }
}
