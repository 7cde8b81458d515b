/*
 * Holds the rules for a prescription's doctor. PrescriptionValidator runs this validator as a
 * child validator on its Doctor property, so the errors found here are reported under that
 * property.
 */
using FluentValidation;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators;
using Velranex.Core.Validators.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Validators
{
    /// <summary>
    /// The prescribing doctor: name and stamp number are required; a phone number, when given,
    /// must look like one.
    /// </summary>
    public class PrescriptionDoctorValidator : ValidatorBase<Doctor>
    {
        public PrescriptionDoctorValidator(ILocalizationService localization) : base(localization)
        {
            // NotEmpty rejects null, empty and whitespace-only strings, so a name or stamp number
            // made only of spaces fails.
            RuleFor(model => model.FullName)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.FullName));

            RuleFor(model => model.StampNumber)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.StampNumber));

            RuleFor(model => model.Phone)
                .MatchesPhoneNumber()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.Phone));
        }
    }
}
