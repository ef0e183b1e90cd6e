using System;
using ServiceModel.Enumerations;

namespace ServiceModel.Exceptions
{
    public class ConnectToPanelException : Exception
    {
        public ConnectToPanelException()
        {
        }

        public ConnectToPanelException(string message) : base(message)
        {
        }

        public ConnectToPanelException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public ConnectToPanelFailedReasons Reason { get; set; }
        public ActionResults ActionResult { get; set; }
        public int HttpStatusCode { get; set; }
    }
}
