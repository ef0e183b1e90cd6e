/*
 * Checks only that the request's UId passes the checksum service.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class RemoveDeviceRequestValidator : AbstractValidator<RemoveDeviceRequest>
    {
        private readonly IUidChecksumService _checksumService;

        public RemoveDeviceRequestValidator(IUidChecksumService checksumService)
        {
            _checksumService = checksumService;
            // There is no NotEmpty rule, but a null or short UId still fails because Validate
            // returns false.
            RuleFor(x => x.UId)
                .Must(BeAValidUId);
        }

        private bool BeAValidUId(string uId)
        {
            return _checksumService.Validate(uId);
        }
    }
}
