/*
 * Accepts only the literal email "demo" with any non-empty password, not a real address.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class DemoLoginRequestValidator : AbstractValidator<LoginRequest>
    {
        public DemoLoginRequestValidator()
        {
            RuleFor(x => x.Email).Equal("demo");
            RuleFor(x => x.Password).NotEmpty();
        }
    }
}
