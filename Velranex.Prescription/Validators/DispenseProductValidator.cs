/*
 * Builds the rules for one dispensed product. The dispense timestamp and deadline are captured at
 * construction, so an instance fits only the dispense it was made for. Rules that would repeat a
 * missing-value error let null through and leave it to the NotNull rules.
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
    /// A dispensed product: the device, its legal title, a positive amount with its unit, a whole
    /// number of days as lifespan, and the handover day, which may not precede the dispense day
    /// nor, with a deadline of N days, come later than N days after it.
    /// </summary>
    public class DispenseProductValidator : ValidatorBase<DispenseProduct>
    {
        public DispenseProductValidator(ILocalizationService localization, DateTimeOffset? dispenseTimestamp, int dispenseDeadline) : base(localization)
        {
            RuleFor(model => model.DispensedAt)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.ProductDispensedAt));

            // Without a dispense time, neither date bound is added.
            if (dispenseTimestamp != null)
            {
                // Dates are compared by day, so times are ignored: a handover in the morning of
                // the dispense day passes even if the dispense was recorded that evening.
                var dispenseDay = dispenseTimestamp.Value.LocalDateTime.Date;

                RuleFor(model => model.DispensedAt)
                    .Must(x => x == null || x.Value.Date >= dispenseDay)
                    .WithMessage(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.DispensedAtBeforeDispense));

                // A deadline of zero or less adds no upper bound. With a deadline of 3 and a
                // dispense on the 10th, handover days from the 10th to the 13th pass and the 14th
                // fails.
                if (dispenseDeadline > 0)
                {
                    RuleFor(model => model.DispensedAt)
                        .Must(x => x == null || x.Value.Date <= dispenseDay.AddDays(dispenseDeadline))
                        .WithMessage(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.DispensedAtAfterDeadline, dispenseDeadline));
                }
            }

            RuleFor(model => model.Ttt)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.MedicalDevice));

            RuleFor(model => model.DispenseTitle)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.LegalType));

            RuleFor(model => model.Amount)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.Amount));

            // The group runs only when Amount is set, so Amount.Amount and Amount.Unit are never
            // read through a null Amount; a missing Amount is reported once, by the rule above.
            When(model => model.Amount != null, () =>
            {
                RuleFor(model => model.Amount.Amount)
                    .NotNull()
                    .GreaterThan(0)
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.Amount));

                RuleFor(model => model.Amount.Unit)
                    .NotEmpty()
                    .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.Unit));
            });

            // A null or empty lifespan skips IntValidation, so only a filled lifespan is checked.
            RuleFor(model => model.Lifespan)
                .IntValidation()
                .When(model => !string.IsNullOrEmpty(model.Lifespan))
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.DispenseDialog.DispensedProduct.Lifespan));
        }
    }
}
