/*
 * A sync request needs non-empty registrar and identifiers, and a panel UId list that is non-null
 * with at least one entry.
 */
using AccountManagement.Dtos;
using FluentValidation;

namespace AccountManagement.Validators
{
    public class SyncMappingRequestValidator : AbstractValidator<SyncMappingRequest>
    {
        public SyncMappingRequestValidator()
        {
            RuleFor(x => x.Registrar).NotEmpty();
            RuleFor(x => x.MobileDeviceIdentifier).NotEmpty();
            RuleFor(x => x.ApplicationIdentifier).NotEmpty();
            RuleFor(x => x.PanelUIdList).NotEmpty();
        }
    }
}
