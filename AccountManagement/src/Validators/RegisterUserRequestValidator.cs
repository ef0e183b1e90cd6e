/*
 * Registration needs an address-shaped email, a password meeting length and character rules, and
 * an absolute, well-formed portal URI.
 */
using System;
using System.Text.RegularExpressions;
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class RegisterUserRequestValidator : AbstractValidator<RegisterUserRequest>
    {
        public RegisterUserRequestValidator()
        {
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
            // Length 8 to 20 and BeAValidPassword both apply, so "Passw0rd" passes while
            // "password1" fails for lacking an uppercase letter.
            RuleFor(x => x.Password).NotEmpty().Length(8, 20).Must(BeAValidPassword);
            RuleFor(x => x.PortalUri).Must(BeAValidUri);
        }
        
        private bool BeAValidPassword(string password)
        {
            if (password is null)
                return false;
            // Any symbol or space fails the first pattern, so all four patterns must match.
            Regex alphaNumeric = new Regex("^[a-zA-Z0-9]+$"); // 1 - Alphanumeric only
            Regex hasNumber = new Regex("[0-9]+"); // 2 - At Least One Number
            Regex hasUpperChar = new Regex("[A-Z]+"); // 3 - At Least One Uppercase
            Regex hasLowerChar = new Regex("[a-z]+"); // 4 - At Least One Lowercase

            return alphaNumeric.IsMatch(password) && hasNumber.IsMatch(password) && hasUpperChar.IsMatch(password) && hasLowerChar.IsMatch(password);
        } 

        private bool BeAValidUri(Uri uri) {
            if (uri is null)
                return false;
            return uri.IsAbsoluteUri && Uri.IsWellFormedUriString(uri.AbsoluteUri, UriKind.Absolute);
        }
    }
}
