using System;
using System.Collections.Generic;
using AccountManagement.Enumeratioins;

namespace AccountManagement.Dtos
{
    /// <summary>
    /// A call to the push service: a command and its fields, sent in the query string.
    /// </summary>
    public abstract class BaseRestPushRequest
    {
        public PushNotificationRegistrar Registrar { get; set; }
        public string ApplicationIdentifier { get; set; }
        public string MobileDeviceIdentifier { get; set; }

        internal abstract string Command { get; }

        internal virtual Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object>
            {
                { "cmd", Command }, { "os", Registrar?.Name }, { "appid", ApplicationIdentifier }, { "udid", MobileDeviceIdentifier }
            };
        }

        public override string ToString()
        {
            return $"{Command}: {nameof(Registrar)}: {Registrar}, {nameof(ApplicationIdentifier)}: {ApplicationIdentifier}, {nameof(MobileDeviceIdentifier)}: {MobileDeviceIdentifier}";
        }
    }

    public class PushNotificationResponse
    {
        public Uri Endpoint { get; set; }
        public TutkResponseCode TutkResponseCode { get; set; } = new TutkResponseCode();
        public string Message { get; set; }
    }
}
