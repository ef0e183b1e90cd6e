using System.Collections.Generic;

namespace AccountManagement.Dtos
{
    public class LoginRequest : BaseRestRequest
    {
        public LoginRequest(string email, string password, bool autoLogin)
        {
            Email = email;
            Password = password;
            AutoLogin = autoLogin;
        }

        public string Email { get; set; }
        public string Password { get; set; }
        public bool AutoLogin { get; set; }

        internal override string Route => "user/login";
        internal override bool NeedsToken => false;

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "email", Email }, { "password", Password } };
        }

        // Logged by the account manager, so the password is left out.
        public override string ToString()
        {
            return $"{nameof(Email)}: {Email}, {nameof(AutoLogin)}: {AutoLogin}";
        }
    }
}
