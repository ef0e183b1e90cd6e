/*
 * A mobile device registration needs all five fields non-empty: registrar, registrar device token,
 * device identifier, application identifier and language.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators {
    public class RegisterDeviceRequestValidator : AbstractValidator<RegisterMobileDeviceRequest> {
        public RegisterDeviceRequestValidator() {
            RuleFor(x => x.Registrar).NotEmpty();
            RuleFor(x => x.RegistrarDeviceToken).NotEmpty();
            RuleFor(x => x.MobileDeviceIdentifier).NotEmpty();
            RuleFor(x => x.ApplicationIdentifier).NotEmpty();
            RuleFor(x => x.Language).NotEmpty();
        }
    }
}
