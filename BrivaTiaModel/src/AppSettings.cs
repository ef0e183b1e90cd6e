using System;

namespace BrivaTia.Model
{
    /// <summary>
    /// Settings of the app that a start or a test may change before use.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// The account portal's address, sent with account requests (such as a password reset) so
        /// that mails link to it. Defaults to the account service's address.
        /// </summary>
        public static Uri PortalUri { get; set; } = new Uri("https://account.service.example:9900");
    }
}
