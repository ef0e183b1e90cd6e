using System;
using System.Collections.Generic;

namespace AccountManagement.Dtos
{
    public class RegisterUserRequest : BaseRestRequest
    {
        public RegisterUserRequest(string email, string password, Uri portalUri)
        {
            Email = email;
            Password = password;
            PortalUri = portalUri;
        }

        public string Email { get; set; }
        public string Password { get; set; }
        public Uri PortalUri { get; set; }

        internal override string Route => "user/register";
        internal override bool NeedsToken => false;

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "email", Email }, { "password", Password }, { "portalUri", PortalUri?.ToString() } };
        }

        public override string ToString()
        {
            return $"{nameof(Email)}: {Email}, {nameof(PortalUri)}: {PortalUri}";
        }
    }

    public class ResetPasswordRequest : BaseRestRequest
    {
        public ResetPasswordRequest(string email, Uri portalUri)
        {
            Email = email;
            PortalUri = portalUri;
        }

        public string Email { get; set; }
        public Uri PortalUri { get; set; }

        internal override string Route => "user/resetpassword";
        internal override bool NeedsToken => false;

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "email", Email }, { "portalUri", PortalUri?.ToString() } };
        }
    }

    public class ChangePasswordRequest : BaseRestRequest
    {
        public ChangePasswordRequest(string currentPassword, string newPassword)
        {
            CurrentPassword = currentPassword;
            NewPassword = newPassword;
        }

        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }

        internal override string Route => "user/changepassword";

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "currentPassword", CurrentPassword }, { "newPassword", NewPassword } };
        }

        public override string ToString()
        {
            return nameof(ChangePasswordRequest);
        }
    }
}
