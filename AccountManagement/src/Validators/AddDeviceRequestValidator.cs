/*
 * Checks an add-device request: the device must be present, its name non-empty, and its UId
 * non-empty with a checksum that IUidChecksumService.Validate accepts.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators {
    public class AddDeviceRequestValidator : AbstractValidator<AddDeviceRequest> {
        private readonly IUidChecksumService _checksumService;

        public AddDeviceRequestValidator(IUidChecksumService checksumService) {
            _checksumService = checksumService;
            
            RuleFor(x => x.Device)
                .NotNull();

            // When guards these rules so a null Device fails only NotNull instead of throwing; the
            // error code applies to the checksum check.
            RuleFor(x => x.Device.UId)
                .NotEmpty()
                .Must(BeAValidUId)
                .WithErrorCode("invaliduid_error")
                .When(x => x.Device != null);

            RuleFor(x => x.Device.Name)
                .NotEmpty()
                .When(x => x.Device != null);
        }

        private bool BeAValidUId(string uId) {
            return _checksumService.Validate(uId);
        }
    }
}
