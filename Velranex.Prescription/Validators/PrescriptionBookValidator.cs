/*
 * Builds the booking rules for one prescription. Its write time and expiry are captured at
 * construction, and each bound is added only when the matching time is known.
 */
using FluentValidation;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Validators
{
    /// <summary>
    /// A booking: the release time is set, not earlier than the prescription was written and not
    /// later than the prescription expires; the patient is given.
    /// </summary>
    public class PrescriptionBookValidator : ValidatorBase<Dispense>
    {
        public PrescriptionBookValidator(ILocalizationService localization, DateTimeOffset? prescriptionTimestamp, DateTimeOffset? expiryDate) : base(localization)
        {
            RuleFor(model => model.DispenseTimestamp)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBook.ReleaseDate));

            if (prescriptionTimestamp != null)
            {
                // Full timestamps are compared, not days, and DateTimeOffset compares instants, so
                // differing offsets don't matter. The bound is inclusive: booking at the very
                // moment of writing passes.
                RuleFor(model => model.DispenseTimestamp)
                    .Must(x => x == null || x >= prescriptionTimestamp)
                    .WithMessage(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBook.ReleaseDateBeforePrescription));
            }

            if (expiryDate != null)
            {
                // This bound is inclusive too. A null release time passes both bounds and is
                // reported only by the NotNull rule.
                RuleFor(model => model.DispenseTimestamp)
                    .Must(x => x == null || x <= expiryDate)
                    .WithMessage(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBook.ReleaseDateAfterExpiry));
            }

            RuleFor(model => model.Patient)
                .NotNull()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBook.UserData));
        }
    }
}
