/*
 * A fixed set of request codes as Enumeration instances, each pairing an int id with a display
 * name.
 */
using Enumerations;

namespace AndroidRSC.Model
{
    public class RequestCodes : Enumeration
    {
        public RequestCodes(int id, string value) : base(id, value)
        {
        }

        /// <summary>
        /// Ids 1 through 6 are each used once. Display names differ from the field names, e.g.
        /// IdleTimeout reads "Inactivity Timeout".
        /// </summary>
        public static readonly RequestCodes ChooseDevice = new RequestCodes(1, "Choose Device");
        public static readonly RequestCodes ResetAccountPassword = new RequestCodes(2, "Reset Account Password");
        public static readonly RequestCodes RegisterUser = new RequestCodes(3, "Register User");
        public static readonly RequestCodes UserSettings = new RequestCodes(4, "User Settings");
        public static readonly RequestCodes IdleTimeout = new RequestCodes(5, "Inactivity Timeout");
        public static readonly RequestCodes NotificationRingTones = new RequestCodes(6, "Notification Ringtone");
    }
}
