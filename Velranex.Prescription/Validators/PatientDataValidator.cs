/*
 * Builds the patient rules once, at construction: four presence checks, a format check for TAJ
 * numbers and a phone check. The TAJ pattern is read from the settings at that moment, so a
 * changed pattern takes effect only for validators constructed afterwards.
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
    /// A prescription's or dispense's patient: name, birth date, identifier type and value are
    /// required. A TAJ number (identifier type code "1") must match the configured "SsnPattern"
    /// when the Validators section has one; a phone number, when given, must look like one.
    /// </summary>
    public class PatientDataValidator : ValidatorBase<Patient>
    {
        /// <summary>
        /// Key looked up in the settings' CustomRegEx dictionary.
        /// </summary>
        public const string SSN_PATTERN = "SsnPattern";
        /// <summary>
        /// Compared with the code of the patient's identifier type to decide whether the pattern
        /// applies.
        /// </summary>
        public const string TAJ_IDENTIFIER_TYPE_CODE = "1";

        public PatientDataValidator(ILocalizationService localization, ValidatorsSettings validatorsSettings) : base(localization)
        {
            RuleFor(model => model.FullName)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.FullName));

            RuleFor(model => model.BirthDate)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.BirthDate));

            RuleFor(model => model.PatientIdentifierType)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PatientIdentifierType));

            RuleFor(model => model.PatientIdentifierValue)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PatientIdentifierValue));

            string ssnPattern = null;
            // Missing settings, a missing CustomRegEx or a missing key all make this condition not
            // true. In that case no pattern rule is added, and any identifier value passes the
            // format check.
            if (validatorsSettings?.CustomRegEx?.TryGetValue(SSN_PATTERN, out ssnPattern) == true)
            {
                // A patient whose identifier type is null or not TAJ skips this rule. A null type
                // is reported by the NotNull rule instead.
                RuleFor(model => model.PatientIdentifierValue)
                    .MatchesWithPattern(ssnPattern)
                    .When(model => model.PatientIdentifierType?.Code == TAJ_IDENTIFIER_TYPE_CODE)
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PatientIdentifierValue));
            }

            RuleFor(model => model.Phone)
                .MatchesPhoneNumber()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PhoneNumber));
        }
    }
}
