/*
 * Checks MapPanelToMobileDeviceRequest with the same four non-empty rules as
 * MapPanelToMobileDeviceRequestValidator.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class RegisterMappingRequestValidator : AbstractValidator<MapPanelToMobileDeviceRequest>
    {
        public RegisterMappingRequestValidator()
        {
            RuleFor(x => x.Registrar).NotEmpty();
            RuleFor(x => x.MobileDeviceIdentifier).NotEmpty();
            RuleFor(x => x.ApplicationIdentifier).NotEmpty();
            RuleFor(x => x.PanelUId).NotEmpty();
        }
    }
}
