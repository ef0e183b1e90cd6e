/*
 * Fixed string keys shared across the app, so code that writes a value and code that reads it use
 * one spelling.
 */
namespace AndroidRSC.Model
{
    public static class KeyStrings
    {
        /// <summary>
        /// These three are getter bodies and the rest are initialized auto-properties; both forms
        /// return the same literal each time.
        /// </summary>
        public static string ImageProviderInfoKey { get { return "ImageProviderInfo"; } }
        public static string UseHttpImageProvider { get { return "HttpImageProvider"; } }
        public static string UseDemoImageProvider { get { return "DemoImageProvider"; } }

        public static string EventSummaryKey { get; } = "EventSummary";
        public static string ChosenPanel { get; } = "ChosenPanel";
        public static string ProductId { get; } = "ProductId";
        public static string SecuritySummary { get; } = "SecuritySummary";
        public static string CamerasSupported { get; } = "CamerasSupported";
        public static string LoadedNewCertificate { get; } = "LoadedNewCertificate";
        public static string PanelName { get; } = "PanelName";
        public static string Features { get; } = "Features";
        public static string SessionCreatedAt { get; } = "SessionCreatedAt";
        public static string DealerInfo { get; } = "DealerInfo";
        public static string MobileUser { get; } = "MobileUser";
        public static string Device { get; } = "Device";
        /// <summary>
        /// Unlike the others, this value is lowercase: "version", not "Version". String equality is
        /// case-sensitive, so the exact spelling matters.
        /// </summary>
        public static string Version { get; } = "version";
        public static string NotificationBundle { get; } = "NotificationBundle";
        public static string IdleTimeoutMinutes { get; } = "IdleTimeoutMinutes";
    }
}
