/*
 * Validates a prescription's base data in one pass and hands the doctor to
 * PrescriptionDoctorValidator. Code-list fields are checked with HasCode and report a message
 * built from the field label and the shared must-be-filled text. The other fields get their labels
 * through WithName.
 */
using FluentValidation;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Validators.Base;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Validators
{
    /// <summary>
    /// The base data of a prescription: diagnosis (BNO), prescription type and product type are
    /// required, the issue time is set, the validity ends no earlier than it starts, and the
    /// doctor's data pass <see cref="PrescriptionDoctorValidator"/>.
    /// </summary>
    public class PrescriptionValidator : ValidatorBase<PrescriptionData>
    {
        public PrescriptionValidator(ILocalizationService localization) : base(localization)
        {
            // Fetched once at construction and appended to each code field's label after ": ". For
            // example, an empty diagnosis reports the BNO label followed by this text.
            string mustBeFilled = localization.GetString<CoreLanguageModel>(x => x.General.MustBeFilled);

            RuleFor(model => model.Bno)
                .Must(HasCode)
                .WithMessage($"{localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.Bno)}: {mustBeFilled}");

            RuleFor(model => model.PrescriptionType)
                .Must(HasCode)
                .WithMessage($"{localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionType)}: {mustBeFilled}");

            RuleFor(model => model.ProductType)
                .Must(HasCode)
                .WithMessage($"{localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.ProductType)}: {mustBeFilled}");

            RuleFor(model => model.PrescriptionTimestamp)
                .NotEmpty()
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionTimestamp));

            // Only compared when both ends are given.
            RuleFor(model => model.PrescriptionValidTo)
                .GreaterThanOrEqualTo(model => model.PrescriptionValidFrom)
                .When(model => model.PrescriptionValidFrom != null && model.PrescriptionValidTo != null)
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionValidTo));

            // NotNull reports a missing doctor. FluentValidation runs a child validator only for a
            // non-null property, so a null doctor yields one error rather than one per doctor
            // field.
            RuleFor(model => model.Doctor)
                .NotNull()
                .SetValidator(new PrescriptionDoctorValidator(localization))
                .WithName(localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.DoctorData));
        }

        /// <summary>
        /// A pair fails when it is null or its code is null or empty. A code made of spaces passes,
        /// as does a pair with a code but no name.
        /// </summary>
        private static bool HasCode(CodeNamePair pair) => pair != null && !string.IsNullOrEmpty(pair.Code);
    }
}
