/*
 * Summarizes one stored connection certificate (panel, validity dates, product and which
 * connection types are allowed) and derives its lifecycle status from those dates against the
 * local clock. Status is recomputed on every read, so an unchanged instance moves from Future
 * through Active and ExpiringSoon to Expired as time passes. A small separate type carries an
 * allowed flag, a passcode and an optional user for one connection type.
 */
using System;
using Ixdalin.Core.Enumerations;

namespace BrivaTia.Model.CertificateRepository
{
    public class ConnectionSummary
    {
        /// <summary>
        /// Width, in days, of the window before expiry in which Status reports ExpiringSoon.
        /// </summary>
        public static readonly int ExpirationWarningDays = 7;

        /// <summary>
        /// A default-built summary has DateTime.MinValue dates, so its Status reads Expired.
        /// </summary>
        public ConnectionSummary()
        {
        }

        public ConnectionSummary(int id, string panelName, DateTime startDate, DateTime expirationDate, ProductIds productId,
            bool networkAllowed, bool wylessAllowed, bool cloudAllowed, string cloudUriOverride)
        {
            Id = id;
            PanelName = panelName;
            StartDate = startDate;
            ExpirationDate = expirationDate;
            ProductId = productId;
            NetworkAllowed = networkAllowed;
            WylessAllowed = wylessAllowed;
            CloudAllowed = cloudAllowed;
            CloudUriOverride = cloudUriOverride;
        }

        public int Id { get; protected set; }
        public string PanelName { get; protected internal set; }
        public DateTime StartDate { get; protected internal set; }
        public DateTime ExpirationDate { get; protected internal set; }
        public ProductIds ProductId { get; protected internal set; }
        public bool NetworkAllowed { get; set; }
        public bool NetwworkAllowed { get; set; }
        public bool WylessAllowed { get; set; }
        public bool CloudAllowed { get; set; }
        public string CloudUriOverride { get; set; }

        public CertificateStatus Status
        {
            get
            {
                // The checks run in this order, so a certificate that has not started yet is
                // Future even if its expiration date has passed. Example: started yesterday and
                // expiring in 3 days, it is neither Future nor Expired, and 3 < 7 gives
                // ExpiringSoon; expiring in 10 days instead gives Active. Each check reads the
                // clock again.
                if (StartDate > DateTime.Now)
                    return CertificateStatus.Future;
                if (ExpirationDate < DateTime.Now)
                    return CertificateStatus.Expired;
                if (ExpirationDate < DateTime.Now.AddDays(ExpirationWarningDays))
                    return CertificateStatus.ExpiringSoon;
                return CertificateStatus.Active;
            }
        }

        public override string ToString()
        {
            // The placeholder indices are out of argument order, so Status ({5}) prints before
            // ProductId ({4}).
            return string.Format(
                "[ConnectionSummary: Id={0}, PanelName={1}, StartDate={2}, ExpirationDate={3}, Status={5}, ProductId={4}, Net={6}, Wyless={7}, Cloud={8}]",
                Id, PanelName, StartDate, ExpirationDate, ProductId, Status, NetworkAllowed, WylessAllowed, CloudAllowed);
        }
    }

    /// <summary>
    /// Allowed flag, passcode and an optional Mode2 user for one connection type; the user is null
    /// when none is set.
    /// </summary>
    public class ConnectionTypeInfoBase
    {
        public bool Allowed { get; set; }
        public string ConnectionPasscode { get; set; }
        public Mode2ConnectionUsers? Mode2ConnectionUser { get; set; }
    }
}
