/*
 * Builds every FluentValidation rule once, in the constructor, from the localization service and
 * the validator settings. Each rule's field name is the localized FinanceDialog label.
 */
using FluentValidation;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators;
using Velranex.Core.Validators.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Validators
{
    /// <summary>
    /// NEAK financing data: the doctor's stamp number and praxis code, the patient's identifier
    /// and birth date (not in the future) are required. A TAJ number (NEAK document code "01")
    /// must match the configured "SsnPattern" when the Validators section has one.
    /// </summary>
    public class FinanceDataValidator : ValidatorBase<FinanceData>
    {
        public const string TAJ_DOCUMENT_CODE = "01";

        public FinanceDataValidator(ILocalizationService localization, ValidatorsSettings validatorsSettings) : base(localization)
        {
            RuleFor(model => model.DoctorStampNumber)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.DoctorStampNumber));

            RuleFor(model => model.DoctorPraxisOrganizationCode)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.DoctorPraxisOrganizationCode));

            RuleFor(model => model.PatientSsn)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.PatientSsn));

            string ssnPattern = null;
            // The pattern is read only here, so a validator built without one never checks TAJ
            // format. A null settings object or CustomRegEx makes the comparison false and skips
            // the rule.
            if (validatorsSettings?.CustomRegEx?.TryGetValue(PatientDataValidator.SSN_PATTERN, out ssnPattern) == true)
            {
                // A second rule on PatientSsn that applies only when the document code is exactly
                // "01". For "04" or "99", any non-empty identifier passes.
                RuleFor(model => model.PatientSsn)
                    .MatchesWithPattern(ssnPattern)
                    .When(model => model.PatientDocumentCode == TAJ_DOCUMENT_CODE)
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.PatientSsn));
            }

            // The lambda reads DateTime.Today on each validation rather than at construction, so
            // the limit moves with the date. A birth date of today passes.
            RuleFor(model => model.PatientBirthDate)
                .NotNull()
                .LessThanOrEqualTo(_ => DateTime.Today)
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.PatientBirthDate));
        }
    }
}
