/*
 * Turns exceptions into user-facing text. Validation errors are joined one per line. Account and
 * push-notification error codes are used, in their text form, as string resource names.
 */
using System;
using Android.App;
using AccountManagement.Exceptions;
using FluentValidation;

namespace AndroidRSC.Helpers
{
    public static class StringLookup
    {
        public static string GetValidationExceptionMessage(ValidationException e)
        {
            return string.Join(Environment.NewLine, e.Errors);
        }

        public static string GetAccountManagementExceptionMessage(AccountManagementException e, Activity context)
        {
            var key = e.ResponseCode.ToString();

            // A code with no string resource of exactly that name gives identifier 0, and
            // GetString then throws.
            return context.GetString(context.Resources.GetIdentifier(key, "string", context.PackageName));
        }

        public static string GetPushNotificationManagementExceptionMessage(PushNotificationManagementException e, Activity context)
        {
            var key = e.ErrorCode.ToString();
            return context.GetString(context.Resources.GetIdentifier(key, "string", context.PackageName));
        }
    }
}
