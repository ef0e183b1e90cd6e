/*
 * Checks an update request: the device must be present with a non-empty name and a UId that passes
 * the checksum service.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class UpdateDeviceRequestValidator : AbstractValidator<UpdateDeviceRequest>
    {
        private readonly IUidChecksumService _checksumService;

        public UpdateDeviceRequestValidator(IUidChecksumService checksumService)
        {
            _checksumService = checksumService;
            RuleFor(x => x.Device)
                .NotNull();

            // Unlike the add rules, there is no NotEmpty or error code; a null UId fails through
            // Validate returning false, and When skips it for a null Device.
            RuleFor(x => x.Device.UId)
                .Must(BeAValidUId)
                .When(x => x.Device != null);

            RuleFor(x => x.Device.Name)
                .NotEmpty()
                .When(x => x.Device != null);
        }

        private bool BeAValidUId(string uId)
        {
            return _checksumService.Validate(uId);
        }
    }
}
