using System;
using ServiceModel.Enumerations;

namespace ServiceModel.Exceptions
{
    /// <summary>
    /// Login refused without contacting the panel because of earlier failed logins.
    /// </summary>
    public class PanelLoginLockedOutException : ConnectToPanelException
    {
        public PanelLoginLockedOutException(DateTime unlockTime, string message) : base(message)
        {
            UnlockTime = unlockTime;
            Reason = ConnectToPanelFailedReasons.LockedOut;
        }

        public DateTime UnlockTime { get; private set; }

        public ConnectToPanelFailedReasons ConnectToPanelFailedReason
        {
            get { return Reason; }
            set { Reason = value; }
        }
    }
}
