using System;
using AccountManagement.Enumeratioins;

namespace AccountManagement.Exceptions
{
    public class AccountManagementException : Exception
    {
        public AccountManagementException(ResponseCodes responseCode) : this(responseCode, responseCode.ToString())
        {
        }

        public AccountManagementException(ResponseCodes responseCode, string message) : base(message)
        {
            ResponseCode = responseCode;
        }

        public ResponseCodes ResponseCode { get; }

        public DateTime AccountLockedOutUntil { get; set; }
    }
}
