/*
 * Both the current and new password must be non-empty and 6 to 30 characters long.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class ChangePasswordRequestValidator : AbstractValidator<ChangePasswordRequest>
    {
        public ChangePasswordRequestValidator()
        {
            RuleFor(x => x.CurrentPassword)
                .NotEmpty()
                .Length(6, 30);

            RuleFor(x => x.NewPassword)
                .NotEmpty()
                .Length(6, 30);
        }
    }
}
