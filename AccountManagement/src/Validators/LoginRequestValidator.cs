/*
 * Login requires a non-empty, address-shaped email and a non-empty password.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class LoginRequestValidator : AbstractValidator<LoginRequest>
    {
        public LoginRequestValidator()
        {
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
            RuleFor(x => x.Password).NotEmpty();
        }
    }
}
