/*
 * Requires registrar, mobile device identifier, application identifier and panel UId all non-empty
 * for a mapping request; the UId checksum is not checked.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    
    public class MapPanelToMobileDeviceRequestValidator : AbstractValidator<MapPanelToMobileDeviceRequest>
    {
        public MapPanelToMobileDeviceRequestValidator()
        {
            RuleFor(x => x.Registrar).NotEmpty();
            RuleFor(x => x.MobileDeviceIdentifier).NotEmpty();
            RuleFor(x => x.ApplicationIdentifier).NotEmpty();
            RuleFor(x => x.PanelUId).NotEmpty();
        }
    }
}
