/*
 * Validates an EDP entry DTO with FluentValidation rules covering its description length,
 * category, period date and target declaration field. The declaration rules only apply when
 * DeclarationId is positive and a DeclarationField is given. In that case the matching pattern
 * field is read from the repository, and the field must accept EDP entries. An applicable field
 * flagged ShouldWarn adds a warning instead of an error. The helper named HaveDeclarationId
 * returns true when the id is missing or not positive.
 */
using FluentValidation;
using PrilaDex.FK.Api.ApplicationLayer.Server.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Globalization;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Validators
{
    public class EDPEntryValidator : AbstractValidator<EDPEntryDTO>
    {
        private readonly IDeclarationPatternsRepository declarationPatternsRepository;

        public EDPEntryValidator(IDeclarationPatternsRepository declarationPatternsRepository)
        {
            this.declarationPatternsRepository = declarationPatternsRepository;

            // The message formats the actual length and is built only when the rule fails. A null
            // description passes this check, so the Length call in the message does not run in
            // that case.
            RuleFor(dto => dto.Description)
                .MaximumLength(256)
                .WithMessage(dto => string.Format(CultureInfo.CurrentCulture, EDPEntriesServiceRes.MaxLengthForDescriptionField, dto.Description.Length));

            // Fails for null and for any integer that is not a defined EDPCategory member.
            RuleFor(dto => dto.CategoryId)
                .Must(x => x.HasValue && Enum.IsDefined(typeof(EDPCategory), x))
                .WithMessage(EDPEntriesServiceRes.CategoryShouldBeSpecified);

            RuleFor(dto => dto.PeriodDate)
                .Must(x => x.HasValue)
                .WithErrorCode("1")
                .WithMessage(EDPEntriesServiceRes.PeriodDateMustBeSpecified);

            // Applies only to EDP_32 entries whose DeclarationId is exactly zero, not null. Such
            // an entry must then carry no period date.
            RuleFor(dto => dto.PeriodDate)
                .Must(x => !x.HasValue)
                .When(dto => dto.CategoryId == EDPCategory.EDP_32 && dto.DeclarationId == 0)
                .WithMessage(EDPEntriesServiceRes.DeclarationPatternForPeriodDateWasNotFound);

            // When DeclarationId is positive, the first check in the Must is true. The rule
            // therefore reduces to requiring DeclarationField, e.g. id 5 with no field fails.
            RuleFor(dto => dto.DeclarationId)
                .Must((x, y) => !HaveDeclarationId(y) && x.DeclarationField.HasValue)
                .When(dto => dto.DeclarationId.HasValue && dto.DeclarationId.Value > 0)
                .WithMessage(EDPEntriesServiceRes.DeclarationFieldShouldBeSpecified);

            // Each of this rule and the next reads the pattern field from the repository
            // separately.
            RuleFor(dto => dto.DeclarationId)
                .Must(BeValidDeclarationId)
                .When(dto => !HaveDeclarationId(dto.DeclarationId) && dto.DeclarationField.HasValue)
                .WithMessage(EDPEntriesServiceRes.EntriesCannotBeAddedToSelectedField);

            // Must returns false, which raises the warning, only when the field is applicable and
            // ShouldWarn is set. Fields that are not applicable return true here, so they get only
            // the error from the previous rule.
            RuleFor(dto => dto.DeclarationId)
                .Must(WarnBeforeApplyEDPEntryToDeclarationField)
                .When(dto => !HaveDeclarationId(dto.DeclarationId) && dto.DeclarationField.HasValue)
                .WithMessage(EDPEntriesServiceRes.SelectedFieldIsAutoCalculated)
                .WithSeverity(dto => Severity.Warning);
        }

        private bool HaveDeclarationId(int? declarationId)
        {
            return !declarationId.HasValue || declarationId.Value <= 0;
        }

        private bool BeValidDeclarationId(EDPEntryDTO dto, int? declarationId)
        {
            var declarationField = declarationPatternsRepository.ReadDeclarationField(declarationId.Value, dto.DeclarationField.Value);

            return IsEDPEntryApplicableForDeclarationField(declarationField);
        }

        private bool WarnBeforeApplyEDPEntryToDeclarationField(EDPEntryDTO dto, int? declarationId)
        {
            var declarationField = declarationPatternsRepository.ReadDeclarationField(declarationId.Value, dto.DeclarationField.Value);

            return
                !IsEDPEntryApplicableForDeclarationField(declarationField) ||
                !WarnBeforeApplyEDPEntryToDeclarationField(declarationField);
        }

        private bool IsEDPEntryApplicableForDeclarationField(DeclarationPatternFieldDTO field)
        {
            // NUL characters in ExtendedProperties are turned into spaces before trimming, so a
            // value made only of NULs and spaces counts as empty and does not block the entry.
            if (field == null ||
                field.Type != DeclarationFieldType.Value ||
                !string.IsNullOrEmpty(field.ExtendedProperties?.Replace('\0', ' ').Trim()) ||
                field.IsNoEDP)
            {
                return false;
            }

            return true;
        }

        private bool WarnBeforeApplyEDPEntryToDeclarationField(DeclarationPatternFieldDTO field)
        {
            return field != null && field.ShouldWarn;
        }
    }
}
