/*
 * An unmapping request needs registrar, mobile device identifier, application identifier and panel
 * UId all non-empty.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class UnregisterMappingRequestValidator : AbstractValidator<UnmapPanelFromMobileDeviceRequest>
    {
        public UnregisterMappingRequestValidator()
        {
            RuleFor(x => x.Registrar).NotEmpty();
            RuleFor(x => x.MobileDeviceIdentifier).NotEmpty();
            RuleFor(x => x.ApplicationIdentifier).NotEmpty();
            RuleFor(x => x.PanelUId).NotEmpty();
        }
    }
}
