/*
 * Checks the head of a dispense. It takes no context, so its rules are the same for every dispense
 * it validates.
 */
using FluentValidation;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Validators
{
    /// <summary>
    /// A dispense: it has its release time and its patient.
    /// </summary>
    public class DispenseValidator : ValidatorBase<DispenseData>
    {
        public DispenseValidator(ILocalizationService localization) : base(localization)
        {
            // The labels given to WithName replace the property names in the error messages.
            RuleFor(model => model.DispenseTimestamp)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.ExpenditureDate));

            RuleFor(model => model.Patient)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBook.UserData));
        }
    }
}
