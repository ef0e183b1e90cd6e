using System;
using AccountManagement.Enumeratioins;

namespace AccountManagement.Exceptions
{
    public class PushNotificationManagementException : Exception
    {
        public PushNotificationManagementException(PushNotificationManagementErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public PushNotificationManagementErrorCode ErrorCode { get; }
    }
}
