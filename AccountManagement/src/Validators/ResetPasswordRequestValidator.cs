/*
 * A reset needs an address-shaped email and a portal URI that is present, absolute and
 * well-formed.
 */
using AccountManagement.Dtos;
using FluentValidation;
using System;

namespace AccountManagement.Validators
{
    public class ResetPasswordRequestValidator : AbstractValidator<ResetPasswordRequest>
    {
        public ResetPasswordRequestValidator()
        {
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
            // NotEmpty rejects a null URI first, and BeAValidUri also returns false for null.
            RuleFor(x => x.PortalUri).NotEmpty().Must(BeAValidUri);
        }
        private bool BeAValidUri(Uri uri)
        {
            if (uri == null)
                return false;
            else
                return uri.IsAbsoluteUri && Uri.IsWellFormedUriString(uri.AbsoluteUri, UriKind.Absolute);
        }
    }
}
